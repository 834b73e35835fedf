/*
 * Holds a fixed area-damage radius and two flags. ProjectileDamageSettings builds it from editor
 * values, and AoeDamageComponent carries it on projectiles.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public sealed class AoeDamageSettings {
        public readonly float Radius;
        public readonly bool IgnoreObstacles;
        public readonly bool DestroyOnEndOfLifeCycle;

        public AoeDamageSettings(float radius, bool ignoreObstacles, bool destroyOnEndOfLifeCycle) {
            Radius = radius;
            IgnoreObstacles = ignoreObstacles;
            DestroyOnEndOfLifeCycle = destroyOnEndOfLifeCycle;
        }
    }
}
