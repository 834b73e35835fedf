/*
 * Behaviour of an ability that does nothing. Its single instance sits behind a private
 * constructor, always allows use, adds nothing to the character and returns Maybe.None, so no
 * activation parameters component is named.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Dummy
{
    public sealed class DummyAbilityBehavior : IAbilityBehaviour
    {
        public static readonly DummyAbilityBehavior Instance = new DummyAbilityBehavior();

        private DummyAbilityBehavior()
        {
            
        }
        
        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return true;
        }

        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character,
            ClientEntity ability)
        {
            
        }

        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }
    }
}
