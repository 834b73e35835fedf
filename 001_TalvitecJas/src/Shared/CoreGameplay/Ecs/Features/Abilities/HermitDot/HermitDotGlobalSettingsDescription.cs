/*
 * Inspector-editable hermit damage tuning values; the damage-over-time defaults are a 10 second
 * duration, 1 second ticks and half of the instant damage.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotGlobalSettingsDescription : MonoBehaviour
    {
        //Accumulation
        public float incomingDamageAccumulationTimeoutSeconds;

        // Instantly Delayed Damage
        public float outgoingInstantDamageDelaySeconds;
        public float[] outgoingInstantDamageCoefficients;

        public float dotDurationSeconds = 10;

        public float dotTickDurationSeconds = 1;

        public float dotPercentFromInstanceDamage = 0.5f;
    }
}
