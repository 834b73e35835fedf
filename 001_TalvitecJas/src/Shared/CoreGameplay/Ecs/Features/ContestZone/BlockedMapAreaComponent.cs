/*
 * Replicated component, tagged for both server and client, that holds one string field; the
 * constructor creates that field with the base class's String() factory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    [Server]
    [Client]
    public class BlockedMapAreaComponent : AutoReplicationBase, IAutoReplicationMarker
    {
        public StringField id;

        public BlockedMapAreaComponent()
        {
            id = String();
        }
    }
}
