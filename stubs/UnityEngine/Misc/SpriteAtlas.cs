// Stand-in for UnityEngine.U2D.SpriteAtlas: the atlas asset the game hands back for a requested tag.

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
