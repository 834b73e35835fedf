/*
 * Client-side behaviour singleton for the transport mode ability. It allows use only while the
 * character is grounded and not already in transport mode. When embedded, it installs a
 * TransportModeAbilityMoveBehavior built from the ability's Unity description as the character's
 * TransportMode physics behaviour. It adds no activation parameters and does nothing on use.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public sealed class TransportModeAbilityBehavior : IAbilityBehaviour, IAbilityUseOnClientCallback
    {
        public static readonly TransportModeAbilityBehavior Instance = new TransportModeAbilityBehavior();

        private TransportModeAbilityBehavior()
        {
        }

        /// <summary>
        /// Usable only when the character has Grounded and either has no physics move behaviour or
        /// has one of a kind other than TransportMode.
        /// </summary>
        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return character.hasGrounded
                   && (!character.hasPhysicsMoveBehaviour
                       || character.physicsMoveBehaviour.behaviourKind != PhysicsMoveBehaviourKind.TransportMode);
        }

        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // The ability description is cast directly, so it must be a
            // TransportModeAbilityUnityDescription for this behaviour to be embedded.
            var unityConfig = (TransportModeAbilityUnityDescription)ability.abilityDescription.Value;
            
            var moveBehavior = new TransportModeAbilityMoveBehavior(unityConfig.bodyTurnSpeed, unityConfig.forwardMaxAcceleration, unityConfig.forwardMaxSpeed, unityConfig.forwardAccelerationCurve);
            character.DefinePhysicsBehaviour(PhysicsMoveBehaviourKind.TransportMode, moveBehavior);
        }
        
        /// <summary>
        /// Always returns None because transport mode needs no extra activation parameters.
        /// </summary>
        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }

        public void Use(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
        }
    }
}
