// Stand-in for UnityEngine.SceneManagement.SceneManager: scene loading. A scene is blank unless a description of its
// objects ships (Resources/Scenes/NAME.prefab.json, as a prefab's), which is then instantiated into it. Loading a
// scene Single destroys the objects not kept with DontDestroyOnLoad; the load, sceneLoaded and the operation's end
// come on the next frame.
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

        private static readonly Dictionary<int, GameObject> s_Described = new Dictionary<int, GameObject>();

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
            var operation = new AsyncOperation();
            LowLevel.EngineLoop.NextFrame(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    LowLevel.EngineLoop.UnloadScene();
                    s_Loaded.Clear();
                    s_Described.Clear();
                }

                var handle = s_NextHandle++;
                s_Loaded.Add(new KeyValuePair<int, string>(handle, sceneName));
                if (Resources.SceneDescription(sceneName) is GameObject objects)
                {
                    var instance = Object.Instantiate(objects);
                    instance.name = objects.name;
                    s_Described[handle] = instance;
                }
                sceneLoaded?.Invoke(new Scene(handle), mode);
                operation.Complete();
            });
            return operation;
        }

        internal static string NameOf(int handle)
        {
            foreach (var pair in s_Loaded)
                if (pair.Key == handle)
                    return pair.Value;
            return string.Empty;
        }

        /// <summary>The live top-level object that the scene's description added, if any.</summary>
        internal static GameObject[] DescribedRoots(int handle)
        {
            return s_Described.TryGetValue(handle, out var root) && root && root.transform.parent == null
                ? new[] { root }
                : new GameObject[0];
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
