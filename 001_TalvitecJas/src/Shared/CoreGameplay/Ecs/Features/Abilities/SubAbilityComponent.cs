/*
 * Replicated component, present on both client and server, that holds a sub-ability's slot number
 * as an unsigned field.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client, Server]
    public class SubAbilityComponent : AutoReplicationBase
    {
        public UintField slotNumber;

        public SubAbilityComponent()
        {
            slotNumber = Uint();
        }
    }
}
