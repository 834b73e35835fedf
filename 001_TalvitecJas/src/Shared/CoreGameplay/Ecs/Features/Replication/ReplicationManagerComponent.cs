/*
 * Unique-per-context component holding LastSyncId, generated for the client, server and meta
 * contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [Client]
    [Server]
    [Unique]
    [Meta]
    public class ReplicationManagerComponent : IComponent
    {
        public uint LastSyncId;
    }
}
