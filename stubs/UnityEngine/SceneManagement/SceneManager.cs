// Stand-in for UnityEngine.SceneManagement.SceneManager: scene loading with blank scenes. Loading a scene Single
// destroys the objects not kept with DontDestroyOnLoad; the operation completes at once and sceneLoaded fires.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<int, string>> s_Loaded = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(1, "Boot"),
        };

        private static int s_NextHandle = 2;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index].Key);

        public static Scene GetSceneByName(string name)
        {
            foreach (var pair in s_Loaded)
                if (pair.Value == name)
                    return new Scene(pair.Key);
            return new Scene(0);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                LowLevel.EngineLoop.UnloadScene();
                s_Loaded.Clear();
            }

            var handle = s_NextHandle++;
            s_Loaded.Add(new KeyValuePair<int, string>(handle, sceneName));
            var operation = new AsyncOperation();
            operation.Complete();
            sceneLoaded?.Invoke(new Scene(handle), mode);
            return operation;
        }

        internal static string NameOf(int handle)
        {
            foreach (var pair in s_Loaded)
                if (pair.Key == handle)
                    return pair.Value;
            return string.Empty;
        }

        internal static bool IsLoaded(int handle)
        {
            foreach (var pair in s_Loaded)
                if (pair.Key == handle)
                    return true;
            return false;
        }
    }
}
