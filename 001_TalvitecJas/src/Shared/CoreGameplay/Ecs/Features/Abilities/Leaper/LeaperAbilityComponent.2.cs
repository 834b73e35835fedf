/*
 * Config component with seventeen wrapped fields for a jump ability: the delay and turn speed
 * before the jump, an aim toggle, and collision damage with its radius. It also holds a min/max
 * jump height, jump distance with a minimum and a lateral speed, and area damage with its radius,
 * obstacle flag and effect name. Last come an input-block time after the jump and two damage
 * source ids. It is replicated in the Public and Interpolation sets.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(
        nameof(DelayBeforeJump),
        nameof(TurnSpeedBeforeJump),
        nameof(DisableAimToTarget),
        nameof(CollisionDamage),
        nameof(CollisionDamageSourceId),
        nameof(CollisionRadius),
        nameof(MinJumpHeight),
        nameof(MaxJumpHeight),
        nameof(JumpDistance),
        nameof(MinJumpDistance),
        nameof(JumpLateralSpeed),
        nameof(AoeDamage),
        nameof(AoeDamageSourceId),
        nameof(AoeRadius),
        nameof(AoeIgnoreObstacles),
        nameof(AoeVfx),
        nameof(BlockInputTimeAfterJump)
    )]
    [Replicate("Public", "Interpolation")]
    public class LeaperAbilityComponent
    {
        public FloatField DelayBeforeJump;
        public FloatField TurnSpeedBeforeJump;
        public BoolField DisableAimToTarget;
        public UintField CollisionDamage;
        public FloatField CollisionRadius;
        public FloatField MinJumpHeight;
        public FloatField MaxJumpHeight;
        public FloatField JumpDistance;
        public FloatField MinJumpDistance;
        public FloatField JumpLateralSpeed;
        public UintField AoeDamage;
        public FloatField AoeRadius;
        public BoolField AoeIgnoreObstacles;
        public StringField AoeVfx;
        public FloatField BlockInputTimeAfterJump;
        /// <summary>
        /// Both source id fields are declared last, but the Constructor attribute lists each right
        /// after its matching damage field. Don't read the constructor list off the field order.
        /// </summary>
        public UintField CollisionDamageSourceId;
        public UintField AoeDamageSourceId;
    }
}
