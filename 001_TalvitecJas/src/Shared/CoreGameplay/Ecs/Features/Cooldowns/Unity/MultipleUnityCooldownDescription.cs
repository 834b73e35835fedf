/*
 * A MonoBehaviour whose editable fields are copied into a new MultipleCooldownDescription on every
 * CreateCooldown call.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity
{
    public sealed class MultipleUnityCooldownDescription : UnityCooldownBase
    {
        public float cooldownTime;
        public int stackSize;
        public float delay;

        [Tooltip("If set, new cooldown starts only when previous finished. Default - false. By default cooldown starts when ability charge is used.")]
        public bool isSequential;

        public override ICooldownDescription CreateCooldown()
        {
            // Arguments follow the constructor order: time, stack size, delay, flag.
            return new MultipleCooldownDescription(cooldownTime, stackSize, delay, isSequential);
        }
    }
}
