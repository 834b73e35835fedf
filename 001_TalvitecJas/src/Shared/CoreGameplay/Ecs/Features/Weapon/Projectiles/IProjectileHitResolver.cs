/*
 * Resolves the outcome of a projectile hit, given the hit scans service, the projectile, an
 * optional victim, the damage, and the raycast hit passed by reference.
 */
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileHitResolver {
        void ResolveHits(
            Contexts contexts, 
            HitScansService hitScansService, 
            ClientEntity projectile, 
            Maybe<ClientEntity> victimOpt, 
            uint damage, 
            ref RaycastHit hit);
    }
}
