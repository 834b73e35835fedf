/*
 * Config describing a stacked cooldown: a cooldown time, a stack size as a signed int, a delay and
 * a sequential flag. It is replicated only in the Private and Interpolation sets.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(
        nameof(CooldownTime),
        nameof(StackSize),
        nameof(Delay),
        nameof(IsSequential)
    )]
    [Replicate("Private", "Interpolation")]
    public class MultipleCooldownDescriptionComponent
    {
        public FloatField CooldownTime;
        public IntField StackSize;
        public FloatField Delay;
        public BoolField IsSequential;
    }
}
