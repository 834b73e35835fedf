// Stand-in for UnityEngine.U2D.SpriteAtlasManager: the event by which Unity asks the game for a late-bound atlas by tag.
using System;

namespace UnityEngine.U2D
{
    public class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
