/*
 * Triggers the crosshair kill feedback for kill events whose killer is the local player. Each
 * Execute walks every KillEvent entity in the events context and calls Kill once per match, so two
 * qualifying kills in one pass trigger it twice.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class KillVisualizerSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ICrosshairUI _crosshair;
        private readonly IGroup<EventsEntity> _killCharacterEvents;

        public KillVisualizerSystem(Contexts contexts, ICrosshairUI crosshair)
        {
            _crosshair = crosshair;
            _contexts = contexts;
            _killCharacterEvents = contexts.events.GetGroup(EventsMatcher.KillEvent);
        }

        public void Execute()
        {
            CcgActorId actorId = _contexts.client.localPlayer.Id;
            foreach (EventsEntity entity in _killCharacterEvents)
            {
                if (entity.killEvent.killerActor == actorId)
                {
                    _crosshair.Kill();
                }
            }
        }
    }
}
