// Stand-in for UnityEngine.SceneManagement.LoadSceneMode: replace the loaded scenes, or add one to them.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }
}
