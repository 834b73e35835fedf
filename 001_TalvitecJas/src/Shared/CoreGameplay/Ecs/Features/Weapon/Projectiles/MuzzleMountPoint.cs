/*
 * Wraps a Unity Transform as a mount point that is set once, at construction.
 */
#pragma warning disable CS8618

using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public sealed class MuzzleMountPoint {
        public readonly Transform Transform;

        public MuzzleMountPoint(Transform transform) =>
            Transform = transform;
    }
}
