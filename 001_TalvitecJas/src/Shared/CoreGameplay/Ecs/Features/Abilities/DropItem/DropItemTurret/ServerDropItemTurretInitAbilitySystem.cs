/*
 * Server init step for the turret-drop ability, selected by the predicate passed to the base: the
 * blueprint must have a DropItemTurretAbilitySettings component. It loads the blueprint's settings
 * bytes into a bit buffer and hands them to DropItemTurretAbilityAssetFactory.CreateServer,
 * together with a new replication component on the ability entity.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public class ServerDropItemTurretInitAbilitySystem : InitCharacterAbilityBase
    {
        public ServerDropItemTurretInitAbilitySystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory) : base(contexts, gameConfig, idFactory, a => a.hasDropItemTurretAbilitySettings)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
        {
            var settings = blueprint.dropItemTurretAbilitySettings;

            var talvitec = new NetStack.Serialization.BitBuffer(375);
            // Loads every byte of the list, from offset 0 through its full count, before the
            // buffer is wrapped for reading.
            talvitec.FromArray(settings.settingsBuffer.ToArray(), 0, settings.settingsBuffer.Count);

            DropItemTurretAbilityAssetFactory.Instance.CreateServer(contexts.server, ability, ability.AddReplication(), new BitBufferSerializer(talvitec));
        }
    }
}
