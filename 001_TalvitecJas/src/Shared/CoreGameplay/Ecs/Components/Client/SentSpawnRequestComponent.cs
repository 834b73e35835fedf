/*
 * Component storing unsigned slot and spawn point numbers together with a float timeout.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client
{
    public class SentSpawnRequestComponent : IComponent
    {
        public uint slotNumber;
        public uint spawnPointNumber;
        public float timeout;
    }
}
