/*
 * Empty Unity marker whose presence on a source object turns on the reset-beacons event.
 */
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public class ResetBeaconsGlobalEventDescription : MonoBehaviour
    {
    }
}
