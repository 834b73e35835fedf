/*
 * Names the Unity layer indices the game uses and defines bit masks that combine them. It also has
 * a helper that assigns a layer to an object and, if asked, to all of its descendants.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay
{
    public static class GameLayers
    {
        public const int Default = 0;
        public const int TransparentFX = 1;
        public const int IgnoreRaycast = 2;
        public const int Water = 4;
        public const int UI = 5;
        public const int WeaponProjectile = 6;
        public const int HitBox = 7;
        public const int Character = 8;
        public const int DeathObject = 9;
        public const int Shield = 10;

        public const int DamageZone = 11;

        public const int TeamRed = 24;

        public const int TeamBlue = 25;
        public const int RenderObject = 31;

        public const string HighEndTag = "HighEnd";

        /// <summary>
        /// Each mask sets bit n for layer n. For example, Projectile is 1 | 128 | 256 | 1024 =
        /// 1409, which covers Default, HitBox, Character and Shield.
        /// </summary>
        public static class Mask
        {
            public const int Ground = 1 << Default;

            public const int FootGround = Ground;

            public const int Projectile = Ground | (1 << HitBox) | (1 << Character) | (1 << Shield);

            public const int LeaperTarget = Ground | (1 << HitBox) | (1 << Character);

            public const int EnemySeek = (1 << HitBox) | (1 << Character) | (1 << Shield);

            public const int InitDamageZone = 1 << Default;

            public const int SpawnObstacle = (1 << HitBox) | (1 << Character);

            public const int CharacterSeek = 1 << Character;
        }

        public static void SetLayer(GameObject go, int layer, bool allChildren)
        {
            // Unity's overloaded equality also treats a destroyed object as null here.
            if(go == null)
                return;

            go.layer = layer;
            if(!allChildren)
                return;

            var t = go.transform;

            // Because the recursive call passes allChildren as true, it reaches every descendant
            // depth first, not only the direct children.
            for(var i = 0; i < t.childCount; i++)
            {
                SetLayer(t.GetChild(i).gameObject, layer, true);
            }
        }
    }
}
