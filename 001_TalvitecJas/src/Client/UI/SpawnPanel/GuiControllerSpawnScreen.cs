/*
 * Runs the respawn panel: it builds one card per drop-team slot, tracks which slot is available
 * and which is selected, and turns a spawn-button click into a spawn event for the input pipeline.
 * Card assets load through the injected resource context manager, so Inject must be called before
 * SetDropTeam. Availability, selection and cooldown all feed UpdateCanSpawn, which sets the single
 * "canSpawn" flag. A click only records a request, and PollEventsTo turns it into an entity on the
 * next poll after checking canSpawn again.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI.Minimap;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.SpawnPanel
{
    public class GuiControllerSpawnScreen : GuiControllerShooterBase<ModelsComponentContainer>, IInputEventsProvider
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        private IResourceContextManager _resourceContextManager;

        private ModelComponentDictionaryComponentsContainer _dropTeam;
        private ModelComponentBool _canSpawnComponent;
        private ModelComponentText _respawnTimeComponent;
        private ModelComponentClicked _buttonSpawn;

        public GuiControllerMinimapScreen Minimap { get; private set; }

        private const string SelectedKey = "selected";

        /// <summary>
        /// Per-slot "available" and "selected" components, keyed by slot number; SetDropTeam always
        /// rebuilds both together, so they hold the same keys.
        /// </summary>
        private readonly Dictionary<int, ModelComponentBool> _slotSates = new Dictionary<int, ModelComponentBool>();
        private readonly Dictionary<int, ModelComponentBool> _selectedSlots = new Dictionary<int, ModelComponentBool>();
        /// <summary>
        /// Asset holders taken for the current drop team; each one is released before a new team
        /// loads and again on uninit.
        /// </summary>
        private List<IResourceHolder> _holders = new List<IResourceHolder>();
        /// <summary>
        /// Kept apart from the base SubscribeAggregator so the per-card listeners can be dropped on
        /// every drop-team change while the screen-level listeners stay.
        /// </summary>
        private readonly SubscribeAggregator _dropTeamSubscriber = new SubscribeAggregator();
        private bool _hasCooldown;
        /// <summary>
        /// Together with _spawnSlotRequest, carries a click from HandleClickSpawnButton to the next
        /// PollEventsTo call.
        /// </summary>
        private bool _spawnRequest;
        private int _spawnSlotRequest;
        private bool _uninit;
        private int _respawnTime;

        public void SetState(bool hasCooldown)
        {
            // Recomputes canSpawn only when the cooldown flag actually changes.
            if (hasCooldown != _hasCooldown)
            {
                _hasCooldown = hasCooldown;
                UpdateCanSpawn();
            }
        }

        public void SetCooldown(float cooldownSeconds)
        {
            // Adds one and truncates, so 2.3 seconds shows 3 and exactly 2.0 also shows 3; the
            // text is rewritten only when this whole-second value changes.
            var cooldownSecondsInt = (int)(cooldownSeconds + 1);
            if (cooldownSecondsInt != _respawnTime)
            {
                _respawnTime = cooldownSecondsInt;
                _respawnTimeComponent.Text.Value = _respawnTime.ToString();
            }
        }

        public void SetSlotState(int id, bool available)
        {
            // The id must be a slot of the current drop team, because the dictionary indexer
            // throws for an unknown key. If afterwards no selected slot is still available, the
            // selection moves to the first available slot.
            _slotSates[id].Value.Value = available;
            bool currentMechAvailable = false;
            foreach (var slotState in _selectedSlots)
            {
                if (slotState.Value.Value.Value && _slotSates[slotState.Key].Value.Value)
                {
                    currentMechAvailable = true;
                    break;
                }
            }

            if (!currentMechAvailable)
            {
                SelectFirstAvailable();
            }
        }

        public void SetDropTeam(PlayerDropTeam dropTeam)
        {
            // Tears down the previous team's assets, slot maps, card listeners and cards before
            // building the new ones, so nothing from the old team stays reachable.
            ReleaseAssetHolders();
            _selectedSlots.Clear();
            _slotSates.Clear();
            _dropTeamSubscriber.Unsubscribe();
            _dropTeam.Model.Clear();

            for (var i = 0; i < dropTeam.Entities.Count; i++)
            {
                var teamEntity = dropTeam.Entities[i];
                // Card keys are the slot number as a string, which SelectMech compares against;
                // the int slot is declared inside the loop, so each button closure captures its
                // own slot.
                var currentSlot = teamEntity.Slot.Number;
                var slotNumber = currentSlot.ToString();
                var descriptionPath = ResourcesPathUtils.MakeCharacterViewDescriptionPath(teamEntity.Member.character.id.Value);
                var holder = _resourceContextManager
                    .GetAsset<GameObject>(descriptionPath, "battleResourcesContext");
                _holders.Add(holder);
                var characterDescription = holder.Value.GetComponent<IViewCharacterDescription>();
                var abilityDescription = holder.Value.GetComponent<IViewAbilityDescription>();

                var viewModel = new ModelsComponentContainer();
                // A card is premium when the player owns the character under its item id and that
                // character is rented.
                viewModel.Bool("isPremium").Value.Value =
                    _playerManager.PlayerState.Characters.TryGetCharacter(teamEntity.Member.character.itemId, out var character) &&
                    character.IsRented();
                viewModel.RegistryComponent("name",
                        new ModelComponentText())
                    .Text.Value = localization.GetCharacterName(teamEntity.Member.character.id.Value);
                // Registers eight weapon image slots, weapon0 to weapon7, all set to null.
                for (int w = 0; w < 8; w++)
                {
                    viewModel.RegistryComponent($"weapon{w}", new ModelComponentImage()).Img.Value = null;
                }

                viewModel.RegistryComponent("characterIcon",
                    new ModelComponentImage()).Img.Value = characterDescription.CharacterIcon;

                viewModel.RegistryComponent("abilityIcon",
                    new ModelComponentImage()).Img.Value = abilityDescription.Icon;

                var available = viewModel.RegistryComponent("available", new ModelComponentBool());
                var selected = viewModel.RegistryComponent(SelectedKey, new ModelComponentBool());
                var buttonClicked = viewModel.RegistryComponent("button", new ModelComponentClicked());
                // A click selects the card only if its slot is available at the moment of the
                // click.
                _dropTeamSubscriber.ListenEvent(buttonClicked.OnEvent, (_, _) =>
                {
                    if (_slotSates[currentSlot].Value.Value)
                    {
                        SelectMech(currentSlot);
                    }
                });
                _slotSates[currentSlot] = available;
                _selectedSlots[currentSlot] = selected;
                // Any change to a card's availability or selection recomputes canSpawn.
                _dropTeamSubscriber.ListenEvent(available.Value, (_, _) => { UpdateCanSpawn(); }, false);
                _dropTeamSubscriber.ListenEvent(selected.Value, (_, _) => { UpdateCanSpawn(); }, false);
                _dropTeam.Model.Add(slotNumber, viewModel);
            }

            // Starts with the first available slot selected; if no slot is available, no card is
            // selected.
            SelectFirstAvailable();
        }

        public void Inject(IResourceContextManager resourceContextManager)
        {
            _resourceContextManager = resourceContextManager;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            // The minimap shares this screen's view model and gets the same initial parameters,
            // which SpawnScreenService fills with its IMinimapManager.
            Minimap = CreateInnerController<GuiControllerMinimapScreen, ModelsComponentContainer>(ViewModel, GetInitialParams<GuiControllerSimpleParams>());
            Minimap.Show();
            _dropTeam = ViewModel.RegistryComponent("dropTeam", new ModelComponentDictionaryComponentsContainer());
            _canSpawnComponent = ViewModel.RegistryComponent("canSpawn", new ModelComponentBool());
            _buttonSpawn = ViewModel.RegistryComponent("buttonSpawn", new ModelComponentClicked());
            _respawnTimeComponent = ViewModel.RegistryComponent("respawnTimeText", new ModelComponentText());

            SubscribeAggregator.ListenEvent(_buttonSpawn.OnEvent, HandleClickSpawnButton);
        }

        private void ReleaseAssetHolders()
        {
            foreach (var holder in _holders)
            {
                _resourceContextManager.ReleaseAssetHolder(holder);
            }
            _holders.Clear();
        }

        private void SelectFirstAvailable()
        {
            // Takes the first available slot in the dictionary's enumeration order.
            foreach (var positionedMech in _slotSates)
            {
                if (positionedMech.Value.Value.Value)
                {
                    SelectMech(positionedMech.Key);
                    break;
                }
            }
        }

        private void SelectMech(int slot)
        {
            // Sets selected on the one card whose key matches and clears it on every other card:
            // for slot 2, only card "2" ends up true.
            var stringSlot = slot.ToString();
            foreach (var mech in _dropTeam.Model)
            {
                var componentModel = (ModelComponentBool)mech.Value.ComponentsModels[SelectedKey];
                componentModel.Value.Value = stringSlot == mech.Key;
            }
        }

        private void HandleClickSpawnButton(object sender, GameEventArgs args)
        {
            // Stores the selected slot as a pending request, and stores nothing when no slot is
            // selected; the spawn itself happens in PollEventsTo.
            foreach (var positionedMech in _selectedSlots)
            {
                if (positionedMech.Value.Value.Value)
                {
                    _spawnRequest = true;
                    _spawnSlotRequest = positionedMech.Key;
                }
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            ReleaseAssetHolders();
            _dropTeamSubscriber.Unsubscribe();
            // Makes every later PollEventsTo call return at once.
            _uninit = true;
        }

        private void UpdateCanSpawn()
        {
            // canSpawn needs a selected slot, that slot available, and no cooldown; for example, a
            // selected and available slot 1 while a cooldown is active gives false.
            var currentMechFound = false;
            var currentMechAvailable = false;
            foreach (var slotState in _selectedSlots)
            {
                if (slotState.Value.Value.Value)
                {
                    currentMechFound = true;
                    currentMechAvailable = _slotSates[slotState.Key].Value.Value;
                    break;
                }
            }

            _canSpawnComponent.Value.Value = currentMechFound
                                             && currentMechAvailable
                                             && !_hasCooldown;
        }

        public void PollEventsTo(InputContext context)
        {
            if (_uninit)
            {
                return;
            }
            if (_spawnRequest)
            {
                // The request is used up even when canSpawn is false, so a blocked click is
                // dropped, not retried.
                _spawnRequest = false;
                if (_canSpawnComponent.Value.Value)
                {
                    var entity = context.CreateEntity();
                    // When no beacon is selected, the user id sent is 0.
                    if (!Minimap.BeaconsController.TryGetSelected(out var selectedUserId))
                    {
                        selectedUserId = 0;
                    }
                    entity.AddSpawnCharacterFromDropTeamSlotEvent(_spawnSlotRequest, (int)selectedUserId);
                    GameRoomInfo.Spawn(_spawnSlotRequest);
                }
            }
        }
    }
}
