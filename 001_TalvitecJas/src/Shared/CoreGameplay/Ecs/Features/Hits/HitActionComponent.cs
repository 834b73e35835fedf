/*
 * Client component that attaches an IProjectileHitAction to an entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    [Client]
    public class HitActionComponent : IComponent
    {
        public IProjectileHitAction hitAction;
    }
}
