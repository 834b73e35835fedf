/*
 * Dispatches hits. For each client entity carrying a hit, if the hit's trigger resolves to an
 * entity with a hit-action component, that action's Hit is called with the contexts and the hit
 * data.
 */
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Client.CoreGameplay.Features.HitActions
{
    public class HitActionSystem : IExecuteSystem
    {
        private readonly IGroup<ClientEntity> _hits;
        private readonly Contexts _contexts;

        public HitActionSystem(Contexts contexts)
        {
            _contexts = contexts;
            _hits = contexts.client.GetGroup(ClientMatcher.Hit);
        }

        public void Execute()
        {
            if(_hits.count == 0)
                return;

            foreach (var hitEntity in _hits)
            {
                var hit = hitEntity.hit;

                // Hits with no resolvable trigger, or whose trigger has no hit action, are skipped
                // silently.
                if (hit.trigger.TryGet(out var triggerEntity) && triggerEntity.hasHitAction)
                {
                    triggerEntity.hitAction.hitAction.Hit(_contexts, hit);
                }
            }
        }
    }
}
