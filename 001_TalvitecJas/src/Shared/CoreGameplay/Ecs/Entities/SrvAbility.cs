/*
 * Builds an ability entity on the server as a child of a character and wraps it in the SrvAbility
 * handle. CreateCharacterAbility creates the entity under the character and attaches the ability's
 * meta id, slot and cooldown description. It then lists the components that replicate publicly, so
 * every client learns about the ability.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities
{
    public readonly struct SrvAbility
    {
        public readonly ServerEntity AbilityEntity;

        public SrvAbility(ServerEntity abilityEntity) => AbilityEntity = abilityEntity;
    }

    [UsedImplicitly]
    public static class SrvAbilityCompanion
    {
        public static SrvAbility CreateCharacterAbility(
            this ServerContext context,
            ServerEntity character,
            CcgEntityId abilityId,
            AbilityId abilityMetaId,
            uint abilitySlotNumber,
            ICooldownDescription cooldownDescription,
            BitBufferSerializer settingsBuffer)
        {
            // The given id becomes the ability's identity and the character becomes its parent.
            var ability = context.CreateWithParent<ServerEntity>(abilityId, character);

            ability.AddAbility(abilityMetaId, character.character.id);
            ability.AddCharacterSlotNumber(abilitySlotNumber);
            ability.AddCooldownDescription(cooldownDescription);

            // OwnerId, Parent and EntityIdentity are listed for replication even though this
            // method adds none of them directly.
            var abilityReplication = ability.AddReplication();
            abilityReplication.Add<OwnerIdComponent>(ReplicationKind.Public);
            abilityReplication.Add<ParentComponent>(ReplicationKind.Public);
            abilityReplication.Add<EntityIdentityComponent>(ReplicationKind.Public);
            abilityReplication.Add<AbilityComponent>(ReplicationKind.Public);
            abilityReplication.Add<CharacterSlotNumberComponent>(ReplicationKind.Public);

            abilityReplication.Add<CooldownDescriptionComponent>(ReplicationKind.Public);

            return new SrvAbility(ability);
        }
    }
}
