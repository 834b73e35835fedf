/*
 * Unity component placed on source objects to set how many beacon points the grant event awards.
 */
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public class GrantBeaconPointsToTeamGlobalEventDescription : MonoBehaviour
    {
        [SerializeField]
        public int pointsAmount;
    }
}
