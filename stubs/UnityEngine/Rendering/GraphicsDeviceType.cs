// Stand-in for UnityEngine.Rendering.GraphicsDeviceType: the graphics API in use (Null: nothing renders here).
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4,
    }
}
