/*
 * Returns the role systems in a fixed order. ClientActivatePlayerRoleSystem comes first, so when
 * they run in array order the state systems read the control flag already updated for that pass.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public static class RoleSystems
    {
        public static IEnumerable<ISystem> Create(Contexts contexts, CcgActorId playerActorId)
        {
            return new ISystem[]
            {
                new ClientActivatePlayerRoleSystem(contexts),
                new SelectSpawnCharacterRoleSystem(contexts, playerActorId),
                new ControlledCharacterClientRoleSystem(contexts, playerActorId),
                new NotAvailableCharacterClientRoleSystem(contexts, playerActorId),
            };
        }
    }
}
