/*
 * Requests a new bot from drop-team member data, placed on a team at a position; the name defaults
 * to an empty string.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai {
    public interface IBotManager {
        void RequestNewBot(DropTeamMemberData dropTeam, Team team, Vector3 position, string name = "");
    }
}
