/*
 * Serialized description of the jump ability. It supplies the Jump ability id, the shared
 * JumpAbilityBehavior, no asset factory, and jump settings built from its inspector fields.
 */
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    public class JumpAbilityUnityDescription : UnityAbilityBase, IJumpAbilityDescription
    {
        public JumpDirection direction;
        public float jumpHeight;
        public float jumpDistance;
        public float jumpLateralSpeed;
        /// <summary>
        /// Seconds of jump time that must pass before landing can end the jump. A fall multiplier
        /// of 1 leaves falling gravity unchanged.
        /// </summary>
        public float jumpGroundCheckDelay = 0.5f;
        public float fallGravityMul = 1;

        private readonly ReusableJumpAbilitySettings _jumpSettings = new ReusableJumpAbilitySettings();

        public override AbilityId AbilityId => Abilities.Jump;
        public override IAbilityBehaviour Behaviour => JumpAbilityBehavior.Instance;

        public override Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

        public override IAbilitySettings AbilitySettings => JumpSettings;
        /// <summary>
        /// Every read copies the current fields into one shared instance and returns it. Field
        /// edits therefore show up on the next read, and any caller holding the object sees the
        /// values from the latest read.
        /// </summary>
        public IJumpAbilitySettings JumpSettings {
            get
            {
                _jumpSettings.Direction = direction;
                _jumpSettings.JumpDistance = jumpDistance;
                _jumpSettings.JumpHeight = jumpHeight;
                _jumpSettings.JumpLateralSpeed = jumpLateralSpeed;
                _jumpSettings.JumpGroundCheckDelay = jumpGroundCheckDelay;
                _jumpSettings.FallGravityMul = fallGravityMul;
            
                return _jumpSettings;
            }
        }

        private class ReusableJumpAbilitySettings : IJumpAbilitySettings
        {
            public JumpDirection Direction { get; set; }
            public float JumpHeight { get; set; }
            public float JumpDistance { get; set; }
            public float JumpLateralSpeed { get; set; }
            public float JumpGroundCheckDelay { get; set; }
            public float FallGravityMul { get; set; }
        }
    }
}
