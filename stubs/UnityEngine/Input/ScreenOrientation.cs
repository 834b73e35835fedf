// Stand-in for UnityEngine.ScreenOrientation: how the display is turned.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
    }
}
