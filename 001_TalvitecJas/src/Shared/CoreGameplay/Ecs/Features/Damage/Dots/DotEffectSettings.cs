/*
 * Immutable parameters of a damage-over-time effect: damage kind, damage per hit, tick interval
 * and total duration. Equality compares kind and amount exactly and compares the two float fields
 * within 0.001.
 */
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    public class DotEffectSettings
    {
        public readonly DamageKind DamageKind;
        public readonly uint DamageAmount;
        public readonly float Tick;
        public readonly float Duration;

        public DotEffectSettings(DamageKind damageKind, uint damageAmount, float tick, float duration)
        {
            DamageKind = damageKind;
            DamageAmount = damageAmount;
            Tick = tick;
            Duration = duration;
        }

        private bool Equals(DotEffectSettings other)
        {
            // Example: a Tick of 0.5 against 0.5004 differs by 0.0004, which is under 0.001, so
            // the two count as equal.
            return other.DamageKind == DamageKind && other.DamageAmount == DamageAmount && Mathf.Abs(other.Tick - Tick) < 0.001 && Mathf.Abs(other.Duration - Duration) < 0.001;
        }

        public override bool Equals(object obj)
        {
            // Only objects of exactly this runtime type are compared field by field; null or any
            // other type is unequal.
            return obj switch
            {
                null => false,
                _ when ReferenceEquals(this, obj) => true,
                _ when obj.GetType() != GetType() => false,
                _ => Equals((DotEffectSettings)obj)
            };
        }
    }
}
