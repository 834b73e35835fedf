// Stand-in for UnityEngine.FullScreenMode: the window mode of the player.
namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        Windowed = 3,
    }
}
