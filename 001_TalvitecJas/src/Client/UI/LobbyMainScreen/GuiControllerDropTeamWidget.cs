/*
 * Shows the player's current drop team in the lobby and reports when the player asks to change it.
 * CustomInit creates a GuiControllerDropTeamVariant on the "selectedDropTeamVariant"
 * sub-container. A click on that card sets selectionState to true and raises OnChangeRequest;
 * FinishSelection sets the state back to false. InitializeCurrentDropTeam needs CustomInit to have
 * run, and it turns the team's slots into robot icons plus a count of empty slots. Robot icons are
 * loaded once per character id and cached, and their asset holders are released in CustomUninit.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Rent;
using Services.ResourcesStorageService;
using Zenject;
using FactionProgress = System.UInt32;

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerDropTeamWidget : GuiControllerComponentBaseWithInnerControllers<
        GuiModelComponentSubComponentContainer>
    {
        public GameEvent<GameEventArgs> OnChangeRequest { get; } = new GameEvent<GameEventArgs>();

        private readonly ILocalizationManager _localizationManager;

        private ModelComponentBool _selectionState;

        private GuiControllerDropTeamVariant _currentDropTeam;

        /// <summary>
        /// Reused buffer for the robot entries of the latest InitializeCurrentDropTeam call.
        /// </summary>
        private readonly List<GuiControllerDropTeamVariant.RobotInfo> _cachedSpritesList = new List<GuiControllerDropTeamVariant.RobotInfo>();
        /// <summary>
        /// Every asset holder opened by GetRobotSprite, kept so that CustomUninit can release it.
        /// </summary>
        private readonly List<IResourceHolder> _resourceHolders = new List<IResourceHolder>();
        /// <summary>
        /// Icon cache keyed by character id. It lasts across InitializeCurrentDropTeam calls until
        /// CustomUninit clears it.
        /// </summary>
        private readonly Dictionary<string, Sprite> _robotsIconMap = new Dictionary<string, Sprite>();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public GuiControllerDropTeamWidget(ILocalizationManager localizationManager)
        {
            _localizationManager = localizationManager;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            var prefabModel = Model.ComponentContainer.Value;
            _selectionState = prefabModel.Registry<ModelComponentBool>("selectionState");
            var currentDropTeamVariant = prefabModel
                .RegistryComponent("selectedDropTeamVariant", new GuiModelComponentSubComponentContainer());
            _currentDropTeam = new GuiControllerDropTeamVariant(currentDropTeamVariant.ComponentContainer.Value);
            _subscribeAggregator.ListenEvent(_currentDropTeam.OnClick, OnCurrentDropTeamClick);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Removes the card's own button handler; the aggregator then drops this widget's
            // listener on the card's OnClick.
            _currentDropTeam.Uninit();
            _subscribeAggregator.Unsubscribe();
            foreach (var resourceHolder in _resourceHolders)
            {
                // Holders are released before the list and the icon cache are cleared. After this,
                // the next GetRobotSprite call for any id loads its asset again.
                ResourcesAggregator.ReleaseAssetHolder(resourceHolder);
            }

            _robotsIconMap.Clear();
            _resourceHolders.Clear();
        }

        /// <summary>
        /// Requires CustomInit to have run, since it writes into _currentDropTeam.
        /// </summary>
        public void InitializeCurrentDropTeam(CharactersCollection charactersCollection, PlayerDropTeam team, bool hasPremium)
        {
            _currentDropTeam.SetName(_localizationManager.GetFactionName(team.Faction));
            _currentDropTeam.SetDescription(_localizationManager.GetFactionShortDescription(team.Faction));
            _cachedSpritesList.Clear();
            // Counts the slots that hold no equipment. For example, four slots with three equipped
            // give three robot entries and one empty slot.
            uint count = 0;
            foreach (var slot in team.Slots)
            {
                if (slot.TryGetEquipment(out var equipmentId))
                {
                    var character = charactersCollection.GetCharacter(equipmentId);
                    var sprite = GetRobotSprite(character.Description.Id.Value);
                    // A rented character is shown locked when the player has no premium, and
                    // marked rented when they do. A character that is not rented gets both flags
                    // false.
                    var info = new GuiControllerDropTeamVariant.RobotInfo()
                    {
                        sprite = sprite,
                        isLocked = character.IsRented() && !hasPremium,
                        isRented = character.IsRented() && hasPremium
                    };
                    _cachedSpritesList.Add(info);
                }
                else
                {
                    count++;
                }
            }

            _currentDropTeam.SetRobots(_cachedSpritesList);
            _currentDropTeam.AddEmptySlots(count);
            _currentDropTeam.SetFaction(team.Faction);
            // Every refresh resets the card to unselected with its description hidden.
            _currentDropTeam.SetSelected(false);
            _currentDropTeam.ShowDescription(false);
        }

        public void FinishSelection()
        {
            _selectionState.Value.Value = false;
        }

        /// <summary>
        /// Returns the cached icon for the id if there is one. Otherwise it loads the character's
        /// view-description prefab from "lobbyResourcesContext", reads CharacterIcon from its
        /// IViewCharacterDescription component and caches the result. A second call for the same id
        /// returns the cached sprite without another load.
        /// </summary>
        private Sprite GetRobotSprite(string characterId)
        {
            if (_robotsIconMap.TryGetValue(characterId, out var icon))
            {
                return icon;
            }
            var descriptionResourceName = ResourcesPathUtils.MakeCharacterViewDescriptionPath(characterId);
            var assetHandle = ResourcesAggregator.GetAsset<GameObject>(descriptionResourceName, "lobbyResourcesContext");
            // The holder is added before the component lookup, so it is already in the list for
            // CustomUninit even if that lookup throws.
            _resourceHolders.Add(assetHandle);
            icon = assetHandle.Value.GetComponent<IViewCharacterDescription>().CharacterIcon;
            _robotsIconMap.Add(characterId, icon);

            return icon;
        }

        private void OnCurrentDropTeamClick(object sender, GameEventSimpleArg<Faction> args)
        {
            // Marks selection as in progress until FinishSelection clears it. Listeners of
            // OnChangeRequest receive null as args.
            _selectionState.Value.Value = true;
            OnChangeRequest?.Dispatch(this, null);
        }
    }
}
