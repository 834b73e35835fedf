using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events {
    /// <summary>
    /// Events live for one frame: at the frame's cleanup every entity of the events context is
    /// destroyed, after the event systems have handled it.
    /// </summary>
    public sealed class CleanupEventsSystem : ICleanupSystem {
        private readonly EventsContext _events;

        public CleanupEventsSystem(Contexts contexts) {
            _events = contexts.events;
        }

        public void Cleanup() {
            // GetEntities returns a copy, so destroying while iterating is safe.
            foreach (var entity in _events.GetEntities()) {
                entity.Destroy();
            }
        }
    }
}
