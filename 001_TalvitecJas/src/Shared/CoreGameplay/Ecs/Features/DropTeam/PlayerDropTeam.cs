/*
 * Wraps a read-only list of drop team entities; the list is stored by reference, not copied.
 */
using System.Collections.Generic;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam {
    public class PlayerDropTeam {
        public readonly IReadOnlyList<DropTeamEntity<ServerEntity>> Entities;

        public PlayerDropTeam(IReadOnlyList<DropTeamEntity<ServerEntity>> entities) {
            this.Entities = entities;
        }
    }
}
