/*
 * Lets the editor choose whether a shooting projectile has a shot limit. destroyAfter holds the
 * shot count, default 1, and applies when selected is ShotsLimitKey.
 */
#pragma warning disable CS8618
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileShootingLimitSettings {
        public const int NoneKey = 0, ShotsLimitKey = 1;

        [SerializeField] public int selected;
        [SerializeField, Choice(NoneKey)] public None none;
        [SerializeField, Choice(ShotsLimitKey)] public ShotsLimit destroyAfter;


        [Serializable]
        public class None { }

        [Serializable]
        public class ShotsLimit {
            [SerializeField] public int shotsCount = 1;
        }
    }
}
