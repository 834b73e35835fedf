/*
 * An ability's behaviour for a character: checks whether the ability can be used and embeds it
 * into the character using the game config. It can return a Type for activation parameters, and an
 * empty Maybe means there is none.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityBehaviour
    {
        bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability);

        void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character,
            ClientEntity ability);

        Maybe<System.Type> EnrichActivationParameters(Contexts contexts, ClientEntity character,
            ClientEntity ability);
    }
}
