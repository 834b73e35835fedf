/*
 * Deactivation rule that gives the influence entity a lifetime limit from the serialized timer and
 * starts its life-time counter at zero.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class TimerDeactivationBehaviour : InfluenceDeactivationBehaviour
    {
        [SerializeField]
        private float timer;

        public override void Setup(ClientContext context, ServerEntity serverAbility, ClientEntity clientAbility, ClientEntity influence)
        {
            influence.AddCameraInfluenceLifeTime(timer);
            influence.AddLifeTime(0);
        }
    }
}
