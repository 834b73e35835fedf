/*
 * Destroys every input-context entity during cleanup, so input events live only until the end of
 * the frame that created them.
 */
using Entitas;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientDestroyInputEventsSystem : ICleanupSystem
    {
        private readonly Contexts _contexts;

        public ClientDestroyInputEventsSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Cleanup()
        {
            _contexts.input.DestroyAllEntities();
        }
    }
}
