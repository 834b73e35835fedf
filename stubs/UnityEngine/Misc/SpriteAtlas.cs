// Stand-in for UnityEngine.U2D.SpriteAtlas: a named set of sprites (art: the sprites are blank placeholders).
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public int spriteCount => m_Sprites.Count;

        public bool CanBindTo(Sprite sprite) => sprite != null && m_Sprites.ContainsValue(sprite);

        public Sprite GetSprite(string name)
        {
            if (!m_Sprites.TryGetValue(name, out var sprite))
            {
                sprite = new Sprite { name = name };
                m_Sprites[name] = sprite;
            }
            return sprite;
        }
    }
}
