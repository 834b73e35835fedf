// Stand-in for UnityEngine.Rendering.Universal.AntialiasingMode: the camera's post-process anti-aliasing.
namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode
    {
        None = 0,
        SubpixelMorphologicalAntiAliasing = 2,
    }
}
