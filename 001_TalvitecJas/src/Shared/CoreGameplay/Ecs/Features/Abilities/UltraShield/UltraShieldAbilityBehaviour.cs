/*
 * Stateless singleton behaviour for the ultra shield. The client never blocks use, embedding adds
 * nothing, and activation carries no extra parameters.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldAbilityBehaviour : IAbilityBehaviour
    {
        public static readonly UltraShieldAbilityBehaviour Instance = new UltraShieldAbilityBehaviour();

        private UltraShieldAbilityBehaviour()
        {
        }

        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // The client always allows activation; the server entity gets
            // UltraShieldServerActivationRestriction, which refuses it while the ability is
            // already active.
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
