/*
 * Destroys every client entity that has a DamageZoneDescription as soon as an EnterGameState event
 * for the Battle state is collected. Events for other states are filtered out.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientRemoveDamageZonesOnFinishWarmUpSystem : ReactiveSystem<EventsEntity>
    {
        private readonly Contexts _contexts;

        public ClientRemoveDamageZonesOnFinishWarmUpSystem(Contexts contexts) : base(contexts.events)
        {
            _contexts = contexts;
        }

        protected override ICollector<EventsEntity> GetTrigger(IContext<EventsEntity> context)
        {
            return context.CreateCollector(EventsMatcher.EnterGameState);
        }

        protected override bool Filter(EventsEntity entity)
        {
            return entity.hasEnterGameState && entity.enterGameState.state == GameStates.Battle;
        }

        protected override void Execute(List<EventsEntity> entities)
        {
            // The collected events are not read. One or many Battle events in a batch lead to a
            // single sweep over all damage zones.
            foreach (ClientEntity zone in _contexts.client.GetGroup(ClientMatcher.DamageZoneDescription))
            {
                zone.DestroyImmediately();
            }
        }
    }
}
