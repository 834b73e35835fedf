/*
 * Loads the characters asset group through the resource context manager and turns every character
 * prefab into client entities that describe its abilities. Each entity has its ability, part-of
 * and slot-number components and its own description type marked for initial replication. Active
 * abilities come from two sources: slot-number components in the prefab's children, and the slot
 * list of a character description component on the prefab root. One cooldown visitor is shared by
 * all entities: its target entity is set just before a cooldown description is visited, and it is
 * cleared once Initialize ends. The asset handle is kept so that ReleaseResources can release it
 * later, one handle per step.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Features {
    public class LoadAbilitiesSettingsSystem : IInitializeSystem, IReleaseResourcesSystem {
        /// <summary>
        /// Asset handles obtained in Initialize. ReleaseResources walks this list but never clears
        /// it.
        /// </summary>
        private readonly List<IResourcesRequestHandle<GameObject>> _holders = new List<IResourcesRequestHandle<GameObject>>();
        private readonly Contexts _contexts;
        /// <summary>
        /// Shared by every entity this system builds. Its entity field decides which entity
        /// receives the cooldown components.
        /// </summary>
        private readonly CooldownReplicationVisitor<ClientEntity> _cooldownVisitor;
        private readonly IResourceContextManager _resourceContextManager;

        public LoadAbilitiesSettingsSystem(Contexts contexts, IResourceContextManager resourceContextManager) {
            _resourceContextManager = resourceContextManager;
            _contexts = contexts;
            _cooldownVisitor = new CooldownReplicationVisitor<ClientEntity>();
        }

        public void Initialize() {
            try {
                var context = _contexts.client;

                AssetLabelReference charactersLabel = ResourcesGroupDescription.Load().characters;
                // Asks for the assets under the characters label in the context named
                // "battleResourcesContext". Its Value holds the character prefabs.
                var charactersContext = _resourceContextManager.GetAssets<GameObject>(charactersLabel, "battleResourcesContext");
                foreach (GameObject character in charactersContext.Value) {
                    LoadCharacterActiveAbilities(context, character);
                    LoadCharacterPassiveAbilities(context, character);
                }

                // The handle is recorded only after every character has been processed.
                _holders.Add(charactersContext);
            }
            finally {
                // Runs even if loading throws, so the shared visitor never keeps pointing at the
                // last entity built.
                _cooldownVisitor.entity = null;
            }
        }

        /// <summary>
        /// Lazy, coroutine-style enumerator: nothing is released until the caller iterates it. It
        /// releases one holder per step and yields null between holders, so the caller can spread
        /// releases over frames.
        /// </summary>
        public IEnumerable ReleaseResources() {
            foreach (IResourcesRequestHandle<GameObject> holder in _holders) {
                _resourceContextManager.ReleaseAssetHolder(holder);
                yield return null;
            }
        }

        private void LoadCharacterActiveAbilities(ClientContext context, GameObject character) {
            LoadWithAbilityUnitySlotNumberComponent(context, character);
            LoadWithCharacterAbilityUnitySlotComponent(context, character);
        }

        /// <summary>
        /// First active source: every AbilityUnitySlotNumber in the prefab's children. The ability
        /// description is found from the character transform and that slot. Descriptions that are
        /// not IAbilitySerializationV2 are skipped before any entity is created.
        /// </summary>
        private void LoadWithAbilityUnitySlotNumberComponent(ClientContext context, GameObject character) {
            AbilityUnitySlotNumber[] slots = character.GetComponentsInChildren<AbilityUnitySlotNumber>();
            foreach (AbilityUnitySlotNumber slot in slots) {
                IAbilityDescription abilityDescription = AbilityUnityUtils.GetAbilityDescription(character.transform, slot);
                if (!(abilityDescription is IAbilitySerializationV2)) continue;

                var entity = context.CreateEntity();
                // EnrichMetaData fills the new entity and reports the description's component
                // type. If it reports no type, the entity is destroyed at once, so no half-built
                // entity stays in the context.
                if (!abilityDescription.EnrichMetaData(entity).TryGet(out System.Type abilityDescriptionType)) {
                    entity.Destroy();
                }
                else {
                    var characterName = character.name;
                    // The blueprint id is the prefab name as it stands. The part-of value is the
                    // same name lowercased with the invariant culture, so "Knight" becomes
                    // "knight".
                    entity.AddAbility(abilityDescription.AbilityId, BlueprintId.ValueOf(characterName));
                    entity.AddMetaPartOf(characterName.ToLowerInvariant());
                    entity.AddCharacterSlotNumber(slot.slotNumber);

                    // The target must be set before Accept. Otherwise the cooldown would land on
                    // the entity built on the previous pass.
                    _cooldownVisitor.entity = entity;
                    // The cooldown is looked up on the slot's own transform. A slot without one
                    // gives an entity with no cooldown.
                    if (AbilityUnityUtils.GetCooldown(slot.transform).TryGet(out ICooldownDescription cooldownDescription)) {
                        cooldownDescription.Accept(_cooldownVisitor);
                    }

                    // The fourth entry replicates the component type reported by EnrichMetaData,
                    // so each ability's own data is sent along with the shared components.
                    entity.AddReplication<AbilityComponent>(ReplicationKind.Init);
                    entity.AddReplication<MetaPartOfComponent>(ReplicationKind.Init);
                    entity.AddReplication<CharacterSlotNumberComponent>(ReplicationKind.Init);
                    entity.AddReplication(abilityDescriptionType, ReplicationKind.Init);
                }
            }
        }

        /// <summary>
        /// Second active source: the ability slots listed on an ICharacterDescription on the prefab
        /// root. Prefabs without that component are skipped. Slot numbers here come from
        /// AbilitySlotNumber instead of a scene component.
        /// </summary>
        private void LoadWithCharacterAbilityUnitySlotComponent(ClientContext context, GameObject character) {
            ICharacterDescription characterDescription = character.GetComponent<ICharacterDescription>();
            if (characterDescription == null) return;

            foreach (CharacterAbilitySlot slot in characterDescription.Abilities) {
                IAbilityDescription abilityDescription = slot.AbilityDescription;
                if (!(abilityDescription is IAbilitySerializationV2)) continue;

                var entity = context.CreateEntity();
                if (!abilityDescription.EnrichMetaData(entity).TryGet(out System.Type abilityDescriptionType)) {
                    entity.Destroy();
                }
                else {
                    var characterName = character.name;
                    entity.AddAbility(abilityDescription.AbilityId, BlueprintId.ValueOf(characterName));
                    entity.AddMetaPartOf(characterName.ToLowerInvariant());
                    entity.AddCharacterSlotNumber(slot.AbilitySlotNumber);

                    _cooldownVisitor.entity = entity;
                    // A slot whose CooldownDescription is null is simply not visited.
                    slot.CooldownDescription?.Accept(_cooldownVisitor);

                    entity.AddReplication<AbilityComponent>(ReplicationKind.Init);
                    entity.AddReplication<MetaPartOfComponent>(ReplicationKind.Init);
                    entity.AddReplication<CharacterSlotNumberComponent>(ReplicationKind.Init);
                    entity.AddReplication(abilityDescriptionType, ReplicationKind.Init);
                }
            }
        }

        /// <summary>
        /// Passive abilities are every IAbilityPassive in the prefab's children, with no
        /// IAbilitySerializationV2 filter. Only the part-of component is added here, next to
        /// whatever EnrichMetaData supplies.
        /// </summary>
        private void LoadCharacterPassiveAbilities(ClientContext context, GameObject character) {
            foreach (IAbilityPassive passiveAbility in character.GetComponentsInChildren<IAbilityPassive>()) {
                var entity = context.CreateEntity();
                if (!passiveAbility.EnrichMetaData(entity).TryGet(out System.Type abilityDescriptionType)) {
                    entity.Destroy();
                }
                else {
                    var characterName = character.name;
                    entity.AddMetaPartOf(characterName.ToLowerInvariant());

                    _cooldownVisitor.entity = entity;
                    // The cast requires each passive ability to be a MonoBehaviour. Any other
                    // implementation throws InvalidCastException. Its transform is where the
                    // cooldown is looked up.
                    if (AbilityUnityUtils.GetCooldown(((MonoBehaviour) passiveAbility).transform).TryGet(out ICooldownDescription cooldownDescription)) {
                        cooldownDescription.Accept(_cooldownVisitor);
                    }

                    entity.AddReplication<AbilityComponent>(ReplicationKind.Init);
                    entity.AddReplication<MetaPartOfComponent>(ReplicationKind.Init);
                    entity.AddReplication<CharacterSlotNumberComponent>(ReplicationKind.Init);
                    entity.AddReplication(abilityDescriptionType, ReplicationKind.Init);
                }
            }
        }
    }
}
