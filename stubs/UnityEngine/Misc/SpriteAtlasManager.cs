// Stand-in for UnityEngine.U2D.SpriteAtlasManager: asks the game for a late-bound atlas by tag (atlasRequested) and
// records the atlases registered in answer.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlasManager
    {
        private static readonly Dictionary<string, SpriteAtlas> s_Registered = new Dictionary<string, SpriteAtlas>();

        public static event Action<string, Action<SpriteAtlas>> atlasRequested;

        public static event Action<SpriteAtlas> atlasRegistered;

        /// <summary>Raises atlasRequested for a tag, as Unity does when a sprite of a late-bound atlas is first used.</summary>
        public static void RequestAtlas(string tag)
            => atlasRequested?.Invoke(tag, atlas =>
            {
                s_Registered[tag] = atlas;
                atlasRegistered?.Invoke(atlas);
            });

        internal static bool TryGet(string tag, out SpriteAtlas atlas) => s_Registered.TryGetValue(tag, out atlas);
    }
}
