/*
 * Builds client meta data for a character's transport mode ability from its prefab. If the root is
 * a character and has a TransportModeAbilityUnityDescription among its children, it creates a
 * child meta entity. That entity holds the ability id, the owning character, the slot number,
 * cooldown data and the duration, damage reduction and radius values taken from the description.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeLoadMetaSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(
            Contexts contexts,
            IMetaIdProvider metaIdProvider,
            MetaId rootId,
            MetaEntity rootEntity,
            GameObject rootSource
        )
        {
            if (!rootEntity.hasCharacter)
            {
                return;
            }

            // Only the first matching description under the root is used, so a character gets at
            // most one transport mode ability from here.
            var ability = rootSource.GetComponentInChildren<TransportModeAbilityUnityDescription>();

            if (ability == null)
            {
                return;
            }

            var slotNumberUnity = ability.GetComponent<AbilityUnitySlotNumber>();

            var slotNumber = slotNumberUnity == null
                ? AbilityUnitySlotNumber.DefaultSlotNumber
                : slotNumberUnity.slotNumber;

            // The new entity is linked to the root by MetaParentId;
            // ServerTransportModeInitAbilitySystem finds nested abilities through exactly this
            // link.
            var metaId = metaIdProvider.Next();
            var meta = contexts.meta.CreateEntity();
            meta.AddMetaId(metaId);
            meta.AddMetaParentId(rootId);
            meta.AddAbility(ability.AbilityId, rootEntity.character.id);
            meta.AddCharacterSlotNumber(slotNumber);
            meta.AddMetaRoot(ability.gameObject, null);

            meta.AddCooldown(ability);

            // GetOrAdd returns the existing component or a new one, and its replicated fields are
            // filled straight from the Unity description.
            var abilityComponent = meta.GetOrAdd<TransportModeAbilityComponent>();
            abilityComponent.duration.value = ability.duration;
            abilityComponent.damageReduction.value = ability.damageReduction;
            abilityComponent.radius.value = ability.radius;
        }
    }
}
