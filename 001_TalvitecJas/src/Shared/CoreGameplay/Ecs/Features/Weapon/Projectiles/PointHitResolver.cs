/*
 * Resolves a projectile hit at a single point. It drops a victim that is already marked dead,
 * builds an optional hit visual from the projectile's hit VFX and the struck collider, then
 * records the hit through WeaponUtils.RegisterHit. One stateless shared instance serves every
 * projectile, and PointHitResolverFactory attaches it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public class PointHitResolver : IProjectileHitResolver {
        private PointHitResolver() { }

        public void ResolveHits(Contexts contexts,
            HitScansService hitScansService,
            ClientEntity projectile,
            Maybe<ClientEntity> victimOpt,
            uint damage,
            ref RaycastHit hit) {
            // #2331: приходится фильтровать руками по смежным свойствам сущности, потому что
            // события попадания имеют отложенный характер
            // (могут нагромождаться, и оцениваться позже, чем сработал предшествующий им кадр смерти)
            if (victimOpt.TryGet(out var victim) && victim.hasDead) {
                // The hit is still registered at the impact point, only without a victim.
                victimOpt = Maybe<ClientEntity>.None;
            }

            var hitVisualOpt = Maybe<HitVisual>.None;
            if (projectile.hasHitVfx) {
                // Pairs the projectile's hit VFX name with the GameObject of the collider the ray
                // struck.
                hitVisualOpt = Maybe<HitVisual>.Some(new HitVisual(projectile.hitVfx.name, hit.collider.gameObject));
            }

            // Passes the ray's impact point and surface normal; the last argument is left null.
            WeaponUtils.RegisterHit(
                contexts.client,
                projectile,
                victimOpt,
                hit.point,
                hit.normal,
                hitVisualOpt,
                null
            );
        }

        /// <summary>
        /// Because the private constructor blocks new instances, this is the only instance.
        /// </summary>
        public static readonly PointHitResolver Instance = new PointHitResolver();
    }
}
