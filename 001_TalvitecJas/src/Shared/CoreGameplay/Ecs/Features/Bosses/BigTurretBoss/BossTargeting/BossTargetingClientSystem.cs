/*
 * Reacts on the client when the TargetedByBoss flag is added to or removed from a server entity
 * that has an identity. It mirrors the flag onto the matching client entity's targeted-by-boss
 * view, switching it on or off. Entities without a client counterpart or without that view are
 * skipped.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    public class BossTargetingClientSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public BossTargetingClientSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.TargetedByBoss.AddedOrRemoved());
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (ServerEntity serverEntity in entities)
            {
                ClientEntity clientEntity = _contexts.client.GetEntityWithEntityIdentity(serverEntity.entityIdentity.value);
                if (clientEntity != null && clientEntity.hasTargetedByBossView)
                {
                    // Reads the flag's current value rather than the kind of change, so several
                    // toggles gathered into one batch resolve to the latest value.
                    clientEntity.targetedByBossView.view.SetEnabled(serverEntity.isTargetedByBoss);
                }
            }
        }
    }
}
