// Stand-in for UnityEngine.Sprite: an image asset. Art is not rebuilt: a sprite is a blank, named asset.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
