/*
 * Stateless shared Puskar behaviour: it always reports the ability as usable, adds nothing to the
 * character when embedded, and supplies no extra activation parameter type.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class PuskarAbilityBehaviour : IAbilityBehaviour
    {
        /// <summary>
        /// Stateless, so one shared instance serves every character.
        /// </summary>
        public static readonly PuskarAbilityBehaviour Instance = new();
        
        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return true;
        }

        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            
        }

        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }
    }
}
