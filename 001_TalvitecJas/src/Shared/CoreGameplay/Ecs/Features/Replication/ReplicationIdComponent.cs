/*
 * Replication id, indexed by Entitas as a primary index so that each id maps to one entity per
 * context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [Client]
    [Server]
    [Meta]
    public class ReplicationIdComponent : IComponent
    {
        [PrimaryEntityIndex]
        public uint Value;
    }
}
