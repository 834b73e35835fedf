// Stand-in for UnityEngine.Texture: an image asset. Art is not rebuilt: a texture is a blank, named asset.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
