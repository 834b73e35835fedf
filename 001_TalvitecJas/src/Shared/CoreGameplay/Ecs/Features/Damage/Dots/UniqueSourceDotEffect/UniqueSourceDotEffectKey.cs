/*
 * Value key pairing a dot source id with a victim id; two keys are equal when both ids are equal.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect
{
    public readonly struct UniqueSourceDotEffectKey
    {
        public readonly CcgEntityId SourceId;
        public readonly CcgEntityId VictimId;

        public UniqueSourceDotEffectKey(CcgEntityId sourceId, CcgEntityId victimId)
        {
            SourceId = sourceId;
            VictimId = victimId;
        }

        public bool Equals(UniqueSourceDotEffectKey other)
        {
            return SourceId.Equals(other.SourceId) && VictimId.Equals(other.VictimId);
        }

        public override bool Equals(object obj)
        {
            return obj is UniqueSourceDotEffectKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this computes (source hash * 397) ^ victim
            // hash; swapping source and victim generally changes the hash.
            return SourceId.GetHashCode() * 397 ^ VictimId.GetHashCode();
        }
    }
}
