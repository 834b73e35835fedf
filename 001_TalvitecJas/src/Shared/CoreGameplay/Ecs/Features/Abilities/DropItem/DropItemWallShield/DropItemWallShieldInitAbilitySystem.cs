/*
 * Server setup for the wall-shield drop ability. A replicated component carries the serialized
 * settings bytes, written as a count and then each byte, read back into a reused list and copied
 * into a separate list on CopyTo. The init system runs for characters whose blueprint has that
 * component, loads the bytes into a bit buffer and passes them to the shared
 * DropItemAbilityAssetFactory.CreateServer.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield
{
    [Client]
    [Server]
    public class DropItemWallShieldAbilitySettingsComponent : ReplicationImmutableComponentBase<DropItemWallShieldAbilitySettingsComponent>
    {
        public List<byte> settingsBuffer;

        public override void ReadFrom(IDataReader reader)
        {
            if (settingsBuffer == null)
            {
                settingsBuffer = new List<byte>();
            }

            // Clearing before filling means a reused component never keeps bytes from an earlier
            // read.
            settingsBuffer.Clear();
            var count = reader.ReadInt();
            for (var i = 0; i < count; i++)
            {
                settingsBuffer.Add(reader.ReadByte());
            }
        }

        public override void WriteTo(IDataWriter writer)
        {
            // The count goes first so ReadFrom knows how many bytes follow.
            writer.WriteInt(settingsBuffer.Count);
            foreach (var b in settingsBuffer)
            {
                writer.WriteByte(b);
            }
        }

        public override void CopyTo(DropItemWallShieldAbilitySettingsComponent component)
        {
            if (component.settingsBuffer == null)
            {
                component.settingsBuffer = new List<byte>();
            }

            // The target gets its own copy of the bytes instead of sharing this list.
            component.settingsBuffer.Clear();
            component.settingsBuffer.AddRange(settingsBuffer);
        }
    }

    public class ServerDropItemWallShieldInitAbilitySystem : InitCharacterAbilityBase
    {
        public ServerDropItemWallShieldInitAbilitySystem(Contexts contexts, JasGameConfig gameConfig, IEntityIdentityFactory idFactory) : base(contexts, gameConfig, idFactory, a => a.hasDropItemWallShieldAbilitySettings)
        {
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint)
        {
            var settings = blueprint.dropItemWallShieldAbilitySettings;

            // Loads the bytes from offset 0 through the list's full count.
            var talvitec = new NetStack.Serialization.BitBuffer(375);
            talvitec.FromArray(settings.settingsBuffer.ToArray(), 0, settings.settingsBuffer.Count);

            // Uses the shared base DropItemAbilityAssetFactory instance rather than a wall-shield
            // subclass, with a new replication component added to the ability entity.
            DropItemAbilityAssetFactory.Instance.CreateServer(contexts.server, ability, ability.AddReplication(), new BitBufferSerializer(talvitec));
        }
    }
}
