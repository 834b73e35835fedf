/*
 * Inspector setting for the boss activation delay; the load system copies it into
 * BossActivationSettings.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossActivationDescription : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("time when boss event is activated from level start in seconds")]
        private float timeFromStart;
        
        public float TimeFromStart => timeFromStart;
    }
}
