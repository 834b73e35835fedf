/*
 * Unique battle-wide tuning for hermit damage: how long accumulated hits are kept, the delay
 * before queued stacks land, and the damage-over-time duration, tick length and share of the
 * instant damage.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Server, Meta, Unique]
    public class HermitDotGlobalSettings : AutoReplicationBase
    {
        public FloatField damageAccumulationTimeoutSeconds;
        public FloatField instantDamageDelaySeconds;
        /// <summary>
        /// The list length is the maximum number of stacks queued per victim, and the entry at
        /// stack count minus one scales every stack when they land.
        /// </summary>
        public ListOfFloat instantDamageCoefficients;

        public FloatField dotDurationSeconds;
        public FloatField dotTickDurationSeconds;
        public FloatField dotPercentFromInstanceDamage;

        public HermitDotGlobalSettings()
        {
            damageAccumulationTimeoutSeconds = Float();
            instantDamageDelaySeconds = Float();
            instantDamageCoefficients = ListOfFloat();

            dotDurationSeconds = Float();
            dotTickDurationSeconds = Float();
            dotPercentFromInstanceDamage = Float();
        }
    }
}
