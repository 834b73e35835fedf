/*
 * Character part init system whose predicate selects blueprints carrying passive shield activation
 * settings. For each matching character and blueprint, it creates one passive shield through
 * PassiveShield.Create.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    public sealed class ServerCreatePassiveShieldsSystem : InitPartOfCharacterBase
    {
        private readonly IEntityIdentityFactory _idFactory;

        public ServerCreatePassiveShieldsSystem(Contexts contexts, JasGameConfig gameConfig,
            IEntityIdentityFactory idFactory) :
            base(contexts, gameConfig, ability => ability.hasPassiveShieldActivationSettings)
        {
            _idFactory = idFactory;
        }

        /// <summary>
        /// The created shield is not kept here; ServerPassiveShieldActivationSystem finds it
        /// through the PassiveShield group.
        /// </summary>
        protected override void CreatePart(Contexts contexts, ServerEntity character, ClientEntity blueprint)
        {
            PassiveShield.Create(contexts.server, character, blueprint, _idFactory);
        }
    }
}
