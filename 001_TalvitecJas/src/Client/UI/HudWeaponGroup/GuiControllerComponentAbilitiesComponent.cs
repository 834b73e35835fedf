/*
 * Keeps one UI processor per ability, keyed by the ability's character slot number, in step with
 * parallel lists of client and server ability entities. SyncAbilities creates a processor for each
 * newly seen slot and updates every present one. It also removes the processors and model entries
 * of slots missing from the lists. Processors that expose a component container are also added to
 * the shared dictionary model under the slot number as a string key. Input events are gathered by
 * merging what each processor yields, and reload animations can be triggered for one slot or for
 * all.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.HudWeaponGroup
{
    public class GuiControllerComponentAbilitiesComponent : GuiControllerComponentBase<ModelComponentDictionaryComponentsContainer>
    {
        [Inject] private readonly ISoundService _soundService;

        private readonly ModelComponentBool _abilityGuidelineEnabled;
        /// <summary>
        /// Maps slot number to its processor. The keys of this dictionary are what SyncAbilities
        /// compares against the incoming list.
        /// </summary>
        private readonly Dictionary<uint, IAbilityUIProcessor> _abilityControllers = new();
        /// <summary>
        /// These scratch sets are reused on each SyncAbilities call. Stale slots are collected
        /// first because the processor dictionary cannot be modified while it is being enumerated.
        /// </summary>
        private readonly HashSet<uint> _existingAbilities = new();
        private readonly HashSet<uint> _removedAbilities = new();


        public GuiControllerComponentAbilitiesComponent(ModelComponentBool abilityGuidelineEnabled)
        {
            _abilityGuidelineEnabled = abilityGuidelineEnabled;
        }

        /// <summary>
        /// Calls ConsumeAbilityInputEvent on each processor in turn and folds the results into one
        /// value with Merge, starting from None. With no processors the result is None.
        /// </summary>
        public AbilityInputEvent ConsumeAbilityInputEvent
        {
            get
            {
                AbilityInputEvent current = AbilityInputEvent.None;
                foreach (KeyValuePair<uint, IAbilityUIProcessor> item in _abilityControllers)
                {
                    current = current.Merge(item.Value.ConsumeAbilityInputEvent());
                }
                return current;
            }
        }

        private void CreateAbility(ClientEntity clientAbility, ServerEntity serverAbility)
        {
            uint slotNumber = clientAbility.characterSlotNumber.value;
            IAbilityUIProcessor uiProcessor = CreateAbilityProcessor(slotNumber, clientAbility, serverAbility);
            // Only processors that expose a container get a model entry. It is keyed by the slot
            // number as a string, e.g. slot 2 becomes key "2", and this key must match the one
            // removed in SyncAbilities.
            if (uiProcessor is IEntityWithComponentContainer meta)
            {
                Model.Model.Add(slotNumber.ToString(), meta.Container);
            }
            _abilityControllers.Add(slotNumber, uiProcessor);
        }

        private IAbilityUIProcessor CreateAbilityProcessor(uint slotNumber, ClientEntity clientEntity,
            ServerEntity serverEntity)
        {
            IAbilityDescription description = clientEntity.abilityDescription.Value;

            IAbilityUIProcessor uiProcessor;
            // Uses the description's own processor factory when it has a UI description, otherwise
            // falls back to SimpleAbilityUIProcessor.
            if (description.UIDescription is not null)
            {
                uiProcessor = description.UIDescription.CreateProcessor(slotNumber, clientEntity, serverEntity,
                    _soundService);
            }
            else
            {
                uiProcessor = new SimpleAbilityUIProcessor(clientEntity, _soundService);
            }

            // Only BaseAbilityUIProcessor instances receive the shared guideline flag for their
            // joystick; other processors never get it.
            if (uiProcessor is BaseAbilityUIProcessor baseController)
            {
                baseController.InitAbilityJoystick(_abilityGuidelineEnabled);
            }

            return uiProcessor;
        }

        /// <summary>
        /// The two lists are read as parallel: serverAbilities[i] belongs to clientAbilities[i].
        /// serverAbilities must be at least as long as clientAbilities, or the indexing below
        /// throws.
        /// </summary>
        public void SyncAbilities(List<ClientEntity> clientAbilities, List<ServerEntity> serverAbilities)
        {
            _existingAbilities.Clear();
            _removedAbilities.Clear();

            for (int i = 0; i < clientAbilities.Count; i++)
            {
                ClientEntity clientAbility = clientAbilities[i];
                uint slotNumber = clientAbility.characterSlotNumber.value;
                ServerEntity serverAbility = serverAbilities[i];

                // A new slot gets its processor before the update below, so the indexer on the
                // next line always finds an entry. If two client abilities share a slot, the
                // second one only updates the first one's processor.
                if (!_abilityControllers.ContainsKey(slotNumber))
                {
                    CreateAbility(clientAbility, serverAbility);
                }

                _abilityControllers[slotNumber].Update(clientAbility, serverAbility);
                _existingAbilities.Add(slotNumber);
            }

            foreach (KeyValuePair<uint, IAbilityUIProcessor> item in _abilityControllers)
            {
                if (!_existingAbilities.Contains(item.Key))
                    _removedAbilities.Add(item.Key);
            }

            // For each stale slot, the processor's Remove is called, then its model entry and
            // dictionary entry are dropped. For example, slots {0,1,2} before and {0,2} now
            // removes slot 1.
            foreach (uint slotIndex in _removedAbilities)
            {
                _abilityControllers[slotIndex].Remove();
                Model.Model.Remove(slotIndex.ToString());
                _abilityControllers.Remove(slotIndex);
            }
        }

        /// <summary>
        /// Throws if no processor exists for the given slot.
        /// </summary>
        public void TriggerAnimation(uint slotNumber)
        {
            _abilityControllers[slotNumber].OnAbilityReloaded();
        }

        public void TriggerAnimationsForAllAbilities()
        {
            foreach (IAbilityUIProcessor controller in _abilityControllers.Values)
            {
                controller.OnAbilityReloaded();
            }
        }
    }
}
