/*
 * Builds a meta ability entity for an ultra shield found under a character prefab. Roots without a
 * character, and prefabs without an UltraShieldAbility child, are left untouched.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldClientLoadMetaSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId,
            MetaEntity rootEntity, GameObject rootSource)
        {
            if (!rootEntity.hasCharacter)
            {
                return;
            }

            var ability = rootSource.GetComponentInChildren<UltraShieldAbility>();
            if (ability == null)
            {
                return;
            }

            var unitySlotNumber = ability.GetComponent<AbilityUnitySlotNumber>();
            // Slot defaults to 1 when the ability object has no AbilityUnitySlotNumber; otherwise
            // that component's value is used.
            var slotNumber = unitySlotNumber == null ? 1u : unitySlotNumber.slotNumber;
            
            // Each call draws a fresh id from the provider, and the entity is linked to the
            // character's root through MetaParentId.
            var metaId = metaIdProvider.Next();
            var abilityEntity = contexts.meta.CreateEntity();
            abilityEntity.AddMetaId(metaId);
            abilityEntity.AddMetaParentId(rootId);
            abilityEntity.AddAbility(ability.AbilityId, rootEntity.character.id);
            abilityEntity.AddCharacterSlotNumber(slotNumber);
            abilityEntity.AddMetaRoot(ability.gameObject, null);
            abilityEntity.AddCooldown(ability);

            // Inspector values are copied into the replicated fields, so later changes to the
            // MonoBehaviour do not reach this entity.
            var component = abilityEntity.GetOrAdd<UltraShieldAbilityComponent>();
            component.duration.value = ability.duration;
            component.cooldown.value = ability.cooldown;
        }
    }
}
