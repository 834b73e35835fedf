// Stand-in for UnityEngine.SceneManagement.Scene: a handle to a loaded scene. Objects are not kept per scene: the
// first scene holds every object (the program's and those scene descriptions add); a scene added later holds only
// what its own description added.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public string name => SceneManager.NameOf(m_Handle);

        public bool isLoaded => SceneManager.IsLoaded(m_Handle);

        public bool IsValid() => m_Handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded) return new GameObject[0];
            return SceneManager.GetSceneAt(0).m_Handle == m_Handle
                ? LowLevel.EngineLoop.RootGameObjects()
                : SceneManager.DescribedRoots(m_Handle);
        }
    }
}
