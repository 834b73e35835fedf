/*
 * Acts on a projectile hit described by a hit component.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits {
    public interface IProjectileHitAction {
        void Hit(Contexts contexts, HitComponent hit);
    }
}
