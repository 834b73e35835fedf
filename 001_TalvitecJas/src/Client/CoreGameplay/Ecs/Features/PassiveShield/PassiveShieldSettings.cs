/*
 * Inspector values on character prefabs that LoadPassiveShieldsSystem reads once; all of them
 * default to zero.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Features.PassiveShield
{
    public class PassiveShieldSettings : MonoBehaviour
    {
        public uint initialHitPoints;
        public uint maxHitPoints;
        public float timeWithoutMove;
        public float speedThreshold;
    }
}
