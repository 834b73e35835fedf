/*
 * Helpers for client projectiles. Spawn randomization jitters the position onto a hemisphere and
 * scales the velocity by a random factor. A check finds AoE projectiles whose destruction falls
 * within the current step. A resolver then registers the hit and deals area damage through the
 * supplied AoE hit resolver.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public static class ProjectileUtils {
        public static void RandomizeSpawnProperties(IRandomService randomService, ProjectileModel projectileModel,
                                                    ProjectileRandomizationSettings randomizationSettings) {
            var projectile = projectileModel.Entity;
            // Without velocity, neither position nor velocity is randomized.
            if (!projectile.hasVelocity)
                return;

            RandomizePosition(randomService, projectile, randomizationSettings);
            RandomizeVelocity(randomService, projectile, randomizationSettings);
        }

        private static void RandomizeVelocity(IRandomService randomService, ClientEntity projectile,
                                              ProjectileRandomizationSettings randomizationSettings) {
            // A speed range narrower than 0.01 leaves velocity untouched. Otherwise speed is
            // scaled by a random factor; with low 0.9 and up 1.1, a draw of 1.05 turns speed 20
            // into 21. The direction component is not updated.
            var speedDiff = randomizationSettings.speedScaleUp - randomizationSettings.speedScaleLow;
            if (FloatUtils.AlmostZero(speedDiff, 0.01f))
                return;

            var velocity = projectile.velocity.value;
            projectile.velocity.value = velocity *
                                        randomService.FloatBetween(
                                            randomizationSettings.speedScaleLow,
                                            randomizationSettings.speedScaleUp);
        }

        private static void RandomizePosition(IRandomService randomService, ClientEntity projectile,
                                              ProjectileRandomizationSettings randomizationSettings) {
            // A radius below 0.01 leaves the position unchanged.
            var randomRadius = randomizationSettings.radius;
            if (FloatUtils.AlmostZero(randomRadius, 0.01f))
                return;

            var position = projectile.position.value;
            // The offset always has length xyRadius, because x²+y² = xyRadius²·b² and z² =
            // xyRadius²·a² with a²+b² = 1. z is always positive and x non-negative. For example,
            // xyRadius 0.5, z 0.3 and phi 0 give a 0.6, b 0.8, c 1 and an offset of (0.4, 0, 0.3).
            // Offsets are in world axes, not relative to the flight direction.
            var xyRadius = randomService.FloatBetween(0.01f, Mathf.Max(0.01f, randomRadius));
            var z = randomService.FloatBetween(0.01f, xyRadius);
            var a = z / xyRadius;
            var b = Mathf.Sqrt(1 - a * a);
            var phi = randomService.FloatBetween(-1, 1);
            var c = Mathf.Sqrt(1 - phi * phi);
            var x = xyRadius * b * c;
            var y = xyRadius * b * phi;
            projectile.position.value = position + new Vector3(x, y, z);
        }

        public static bool IsInstantDestroyableAoeProjectile(this ClientEntity projectile, float dt,
                                                             out ScheduleAoeHitResolver outAoeHitResolver) {
            // All five must hold: a pending destroy, AoE damage set to destroy at end of
            // lifecycle, a hit resolver of the scheduled AoE type, and a destroy delay no longer
            // than this step. For example, delay 0.01 with dt 0.016 qualifies.
            if (projectile.hasDestroy &&
                projectile.hasAoeDamage &&
                projectile.aoeDamage.Settings.DestroyOnEndOfLifeCycle &&
                projectile.hasHitResolver && projectile.destroy.delay <= dt &&
                projectile.hitResolver.Value is ScheduleAoeHitResolver aoeHitResolver) {
                outAoeHitResolver = aoeHitResolver;
                return true;
            }

            outAoeHitResolver = null;
            return false;
        }

        public static void DestroyAoeProjectileWithDealDamage(Contexts contexts, ClientEntity projectile,
                                                              HitScansService hitScansService,
                                                              ScheduleAoeHitResolver aoeHitResolver) {
            // If the owner is no longer in the server context, nothing is registered and no damage
            // is dealt.
            var owner = contexts.server.GetEntityWithEntityIdentity(projectile.parent.Value);
            if (owner == null)
                return;

            var normal = projectile.position.value;
            var direction = projectile.direction.value;
            var damage = (uint)projectile.damage.amount;
            var aoeSettings = projectile.aoeDamage.Settings;
            // The hit visual carries only the VFX name when the projectile has one, and is None
            // otherwise.
            var hitVisual = projectile.hasHitVfx
                ? Maybe<HitVisual>.Some(new HitVisual(projectile.hitVfx.name, null))
                : Maybe<HitVisual>.None;
            WeaponUtils.RegisterHit(contexts.client, projectile.parent.Value, Maybe.Some(projectile), normal,
                direction, hitVisual, null);
            // The AoE centre sits 0.1 units ahead of the projectile along its direction. For
            // example, a projectile at the origin facing +Z gives (0, 0, 0.1).
            var aoeInfo = new AoeDamageInfo(projectile.parent.Value, normal + direction * 0.1f,
                direction, projectile.shootFrame.value, damage,
                aoeSettings.Radius);
            // No specific hit entity is passed, so all targets come from the area resolution.
            aoeHitResolver.ResolveHits(contexts, hitScansService, Maybe<ClientEntity>.None, aoeInfo,
                aoeSettings.IgnoreObstacles);
        }
    }
}
