/*
 * Replicated leaper settings, present on both client and server. EnrichMetaData fills them from
 * the ability description, and the client systems read them during aiming, jumping and stopping.
 * Each field is a typed wrapper created in the constructor, so a new setting needs both a
 * declaration and a constructor entry.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client, Server]
    public class LeaperAbilityComponent : AutoReplicationBase
    {
        public FloatField delayBeforeJump;
        public FloatField turnSpeedBeforeJump;
        public BoolField disableAimToTarget;

        /// <summary>
        /// Damage and radius of the sphere checked around the ability pivot while jumping; a hit
        /// ends the jump.
        /// </summary>
        public UintField collisionDamage;
        public FloatField collisionRadius;

        /// <summary>
        /// The jump apex is interpolated between these two heights by destination distance relative
        /// to jumpDistance.
        /// </summary>
        public FloatField minJumpHeight;
        public FloatField maxJumpHeight;
        public FloatField jumpDistance;
        public FloatField minJumpDistance;
        public FloatField jumpLateralSpeed;

        /// <summary>
        /// Area damage and radius, applied once when the jump is stopped by a collision or landing.
        /// </summary>
        public UintField aoeDamage;
        public FloatField aoeRadius;
        public BoolField aoeIgnoreObstacles;
        public StringField aoeVfx;
        public FloatField blockInputTimeAfterJump;
        public UintField collisionDamageSourceId;
        public UintField aoeDamageSourceId;

        public LeaperAbilityComponent()
        {
            delayBeforeJump = Float();
            turnSpeedBeforeJump = Float();
            disableAimToTarget = Bool();

            collisionDamage = Uint();
            collisionRadius = Float();

            aoeDamage = Uint();
            aoeRadius = Float();
            aoeIgnoreObstacles = Bool();
            aoeVfx = String();
            blockInputTimeAfterJump = Float();

            collisionDamageSourceId = Uint();
            aoeDamageSourceId = Uint();

            minJumpHeight = Float();
            maxJumpHeight = Float();
            jumpDistance = Float();
            minJumpDistance = Float();
            jumpLateralSpeed = Float();
        }
    }
}
