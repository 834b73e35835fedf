/*
 * Fills a dialog with one entry for each of the player's drop teams, showing the faction's
 * localized name and short description and an icon for each character in its slots, and reports
 * which faction the player clicks. CreateDropTeams can be called again: it first uninitializes the
 * previous entry controllers and clears the items, then builds new ones. Character icons are
 * loaded once per character id, cached in a map and held until CustomUninit releases every handle.
 * A click on the close button is forwarded to OnCloseClick.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;
using CharactersCollection = Talvitec.Jas.Meta.Model.Characters.CharactersCollection;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerDropTeamSelectionDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        /// <summary>
        /// Carries the faction of the clicked entry, passed on from that entry's OnClick.
        /// </summary>
        public GameEvent<GameEventSimpleArg<Faction>> OnChangeDropTeam { get; } = new GameEvent<GameEventSimpleArg<Faction>>();
        
        [Inject]
        private readonly ILocalizationManager _localizationManager;
        [Inject]
        private readonly IResourceContextManager _resourceContextManager;

        private ModelComponentDictionaryComponentsContainer _dropTeamItems;

        /// <summary>
        /// Scratch list reused by every CreateDropTeamVariant call and cleared before it is filled
        /// for each team.
        /// </summary>
        private readonly List<GuiControllerDropTeamVariant.RobotInfo> _cachedSpritesList = new List<GuiControllerDropTeamVariant.RobotInfo>();

        private readonly List<GuiControllerDropTeamVariant> _dropTeamControllers = new List<GuiControllerDropTeamVariant>();
        /// <summary>
        /// Handles of loaded character assets, kept so CustomUninit can release them.
        /// </summary>
        private readonly List<IResourceHolder> _resourceHolders = new List<IResourceHolder>();
        private readonly Dictionary<string, Sprite> _robotsIconMap = new Dictionary<string, Sprite>();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        protected override void CustomInit()
        {
            base.CustomInit();
            _dropTeamItems = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("dropTeamItems");
            var closeButton = ViewModel.Registry<ModelComponentClicked>("closeButton");
            _subscribeAggregator.Redispatch(closeButton.OnEvent, OnCloseClick);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Entries are uninitialized and their click listeners removed, then the other
            // subscriptions go; every asset handle is released and the icon cache emptied so no
            // sprite from a released asset is handed out again.
            UninitControllers();
            _subscribeAggregator.Unsubscribe();

            foreach (var handle in _resourceHolders)
                _resourceContextManager.ReleaseAssetHolder(handle);

            _robotsIconMap.Clear();
            _resourceHolders.Clear();
        }

        public void CreateDropTeams(CharactersCollection charactersCollection, PlayerDropTeams dropTeams, Faction selectedFaction, bool hasPremium)
        {
            UninitControllers();
            _dropTeamItems.Model.Clear();

            // OrderBy on a bool puts false before true and keeps the original order among equal
            // keys, so the selected faction's team comes last: with teams A, B and C and B
            // selected, the order is A, C, B.
            foreach (var team in dropTeams.All.OrderBy(team => team.Faction == selectedFaction))
            {
                var isSelected = team.Faction == selectedFaction;
                var variant = CreateDropTeamVariant(charactersCollection, team, isSelected, hasPremium);
                // Items are keyed by faction name, and the controller is kept so the next rebuild
                // or CustomUninit can uninitialize it and remove its listener.
                _dropTeamItems.Model.Add(team.Faction.Name, variant.Model);
                _dropTeamControllers.Add(variant);
                _subscribeAggregator.ListenEvent(variant.OnClick, HandleClickDropTeamItem);
            }
        }

        private void UninitControllers()
        {
            foreach (var controller in _dropTeamControllers)
            {
                controller.Uninit();
                _subscribeAggregator.UnsubscribeEvent(controller.OnClick, HandleClickDropTeamItem);
            }
            _dropTeamControllers.Clear();
        }

        /// <summary>
        /// Loads a character's view description asset from the lobby context at most once per id,
        /// and on later calls returns the icon sprite from the cache.
        /// </summary>
        private Sprite GetRobotSprite(string characterId)
        {
            Sprite sprite;

            if (_robotsIconMap.TryGetValue(characterId, out sprite))
                return sprite;

            var path = ResourcesPathUtils.MakeCharacterViewDescriptionPath(characterId);
            var handle = _resourceContextManager.GetAsset<GameObject>(path, "lobbyResourcesContext");
            // The returned handle is kept so CustomUninit can release it.
            _resourceHolders.Add(handle);
            sprite = handle.Value.GetComponent<IViewCharacterDescription>().CharacterIcon;

            _robotsIconMap.Add(characterId, sprite);

            return sprite;
        }

        private GuiControllerDropTeamVariant CreateDropTeamVariant(CharactersCollection charactersCollection, PlayerDropTeam dropTeamData, bool isSelected, bool hasPremium)
        {
            var controller = new GuiControllerDropTeamVariant();
            controller.SetName(_localizationManager.GetFactionName(dropTeamData.Faction));
            controller.SetDescription(_localizationManager.GetFactionShortDescription(dropTeamData.Faction));

            _cachedSpritesList.Clear();
            // Counts the slots with no equipment, which are passed to the controller as a count
            // and not as robots.
            var emptySlotsCount = 0u;

            foreach (var slot in dropTeamData.Slots)
            {
                // A slot with equipment yields a character: its icon is locked when the character
                // is rented and the player has no premium, and marked rented when it is rented and
                // the player has premium, so an owned character is neither.
                if (slot.TryGetEquipment(out ItemId itemId))
                {
                    var character = charactersCollection.GetCharacter(itemId);
                    var sprite = GetRobotSprite(character.Description.Id.Value);
                    _cachedSpritesList.Add(new GuiControllerDropTeamVariant.RobotInfo()
                    {
                        sprite = sprite,
                        isLocked = character.IsRented() && !hasPremium,
                        isRented = character.IsRented() & hasPremium,
                        
                    });
                }
                else
                {
                    emptySlotsCount++;
                }
            }

            controller.SetRobots(_cachedSpritesList);
            controller.AddEmptySlots(emptySlotsCount);

            controller.SetFaction(dropTeamData.Faction);
            controller.SetSelected(isSelected);
            // Every entry shows its description, and only the team whose faction equals
            // selectedFaction is marked selected.
            controller.ShowDescription(true);

            return controller;
        }

        private void HandleClickDropTeamItem(object sender, GameEventSimpleArg<Faction> args)
        {
            // Passes the entry's faction argument on unchanged, with this dialog as sender.
            OnChangeDropTeam.Dispatch(this, args);
        }
    }
}
