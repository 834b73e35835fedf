/*
 * Passes server activation on to the client. When a replicated server boss gains BossActive, it
 * calls Activate on the handler of the first client entity carrying BossActivationClient and
 * passes the current time since start.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using ModestTree;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossActivationClientSystem : ReactiveSystem<ServerEntity>
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _bossClient;

        public BossActivationClientSystem(Contexts contexts, ITimeService timeService) : base(contexts.server)
        {
            _timeService = timeService;
            _bossClient = contexts.client.GetGroup(ClientMatcher.BossActivationClient);
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.BossActive);
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasBigTurretBoss;
        }

        protected override void Execute(List<ServerEntity> bosses)
        {
            if (bosses.IsEmpty())
            {
                return;
            }
            
            ActivateBoss();
        }
        
        private void ActivateBoss()
        {
            // Only the first matching client entity is activated. If none exists yet, nothing
            // happens, and because the collector has already been cleared the activation is not
            // repeated later.
            var boss = _bossClient.AsEnumerable().FirstOrDefault();
            boss?.bossActivationClient.bossActivationHandler.Activate(_timeService.TimeSinceStart);
        }
    }
}
