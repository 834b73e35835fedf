/*
 * Selects client-only abilities for the base class through a predicate on isClientOnlyAbility. Its
 * InitAbility override is empty, so these abilities get no setup beyond what the base class does.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class InitClientOnlyBehaveAbilitiesSystem : InitCharacterAbilityBase
    {
        public InitClientOnlyBehaveAbilitiesSystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory) 
            : base(contexts, gameConfig, idFactory, ability => ability.isClientOnlyAbility)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
        {
        }
    }
}
