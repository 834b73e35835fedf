/*
 * Empty Unity MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam
{
    public class DropTeamDisabledForBots : MonoBehaviour
    {
    }
}
