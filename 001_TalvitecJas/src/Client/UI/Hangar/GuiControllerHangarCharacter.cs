/*
 * Drives the view model of one hangar character card. CustomInit binds named text, image and bool
 * components plus inner controllers (button, perks, perk list, params widget) from the model
 * container, and every Sync or setter relies on it having run first. The private Sync loads a
 * view-description prefab, gameplay-type and faction assets from the "lobbyResourcesContext"
 * resources, fills localized names, icons and ability texts, rebuilds the weapon-slot entries and
 * hands the level and perk levels to the params widget. Sync(Character) runs that path, then
 * overwrites the level, syncs perks and sets the premium, locked and remove-button flags from rent
 * state. Card clicks are re-raised as OnClick with ID, and remove clicks as OnRemoveClicked with
 * the last synced character.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI.Upgrade;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;



namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarCharacter : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        // Данные
        [Inject] readonly IPlayerManagerHighLevel _playerManager;
        /// <summary>
        /// Set once by the constructor and sent as the payload of every OnClick.
        /// </summary>
        public readonly ItemId ID;
        public GameEvent<GameEventSimpleArg<ItemId>> OnClick { get; } = new GameEvent<GameEventSimpleArg<ItemId>>();
        /// <summary>
        /// Carries the character from the last Sync(Character); Sync(CharacterDescription) does not
        /// change it, so the payload stays null until a Character has been synced.
        /// </summary>
        public GameEvent<GameEventSimpleArg<Character>> OnRemoveClicked { get; } = new GameEvent<GameEventSimpleArg<Character>>();
        
        /// <summary>
        /// Leaves ID at its default, so OnClick from such a card carries that default value.
        /// </summary>
        public GuiControllerHangarCharacter()
        {
        }

        public GuiControllerHangarCharacter(ItemId id)
        {
            ID = id;
        }

        // Контроллеры
        public bool Selected
        {
            set { _button.SetSelect(value); }
        }

        /// <summary>
        /// Write-only; writes the "equipped" bool straight into the view model.
        /// </summary>
        public bool Equipped
        {
            set => _equipped.Value.Value = value;
        }

        /// <summary>
        /// Exposed so callers can hide the ability section; CustomInit sets it to true.
        /// </summary>
        public ModelComponentBool HasAbilityInfo { get; private set; }

        public ModelComponentBool HasDescription { get; private set; }


        protected override void CustomInit()
        {
            base.CustomInit();

            var model = Model.ComponentContainer.Value;
            // The button is registered as an inner controller, and its click is subscribed
            // directly so that CustomUninit can remove exactly this handler.
            _button = RegistryInnerController(new GuiComponentButton("button", model));
            _button.OnClick.AddSubscription(HandleClick);

            _characterName = model.Text("characterName");
            _characterLevel = model.Text("characterLevel");
            _characterGameplayType = model.Text("gameplayType");
            _characterGameplayTypeIcon = model.Image("gameplayTypeIcon");
            _firstSpecializationIcon = model.Image("firstSpecializationIcon");
            _secondSpecializationIcon = model.Image("secondSpecializationIcon");
            _abilityIcon = model.Image("abilityIcon");
            _characterIcon = model.Image("characterIcon");
            _slotsComponent = model.Registry<ModelComponentDictionaryComponentsContainer>("slots");
            _equipped = model.Bool("equipped");

            _activeAbilityName = model.Text("abilityName");
            _activeAbilityShortDescription = model.Text("activeAbilityShortDescription");
            _activeAbilityLongDescription = model.Text("activeAbilityLongDescription");
            _description = model.Text("description");
            HasDescription = model.Bool("hasDescription");
            HasAbilityInfo = model.Bool("hasAbilityInfo");
            // Both sections start visible; nothing in this class sets them to false, so only
            // callers can hide them.
            HasDescription.Value.Value = true;
            HasAbilityInfo.Value.Value = true;

            _passiveAbilityName = model.Text("passiveAbilityName");
            _passiveAbilityLevel = model.Text("passiveAbilityLevel");

            _perksController = RegistryInnerController(new GuiControllerItemSimplePerks("perks", model));

            _perkListComponent = RegistryInnerController(new GuiControllerUpgradedPerkListComponent("perkList", model));

            _isHighlighted = model.Bool("isHighlighted");

            _paramsWidget = RegistryInnerController(new GuiControllerParamsComponent("paramsWidget", model));

            _isPremium = model.Bool("isPremium");
            _isLocked = model.Bool("isLocked");
            _hasRemoveButton = model.Bool("hasRemoveButton");

            // The remove-button click goes through the SubscribeAggregator, unlike the card
            // button's click, which is removed by hand in CustomUninit.
            SubscribeAggregator.ListenEvent(model.Clicked("removeButton").OnEvent, HandleRemove);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            OnClick.Dispatch(this, ID);
        }

        private void HandleRemove(object sender, GameEventArgs args)
        {
            OnRemoveClicked.Dispatch(this, _character);
        }


        Character _character;

        // Данные
        public void Sync(Character character)
        {
            // Stored first so that HandleRemove reports this character even if a later step in
            // this method throws.
            _character = character;
            // The shared Sync writes "1" into the level text, so the real level on the next line
            // must be written after it.
            Sync(character.Description, character.Level, character.PerksLevels());
            _characterLevel.Text.Value = $"{character.Level}";
            SyncPerks(character);
            // Example: a rented character with an active player rent gives premium true and locked
            // false; without the rent it gives premium false and locked true; a character that is
            // not rented gives both false.
            _isPremium.Value.Value = character.IsRented() && _playerManager.HasRent();
            _isLocked.Value.Value = character.IsRented() && !_playerManager.HasRent();
            // The remove button shows whenever the card is premium or locked, so it is hidden only
            // for characters that are not rented.
            _hasRemoveButton.Value.Value = _isPremium.Value.Value || _isLocked.Value.Value;
        }

        /// <summary>
        /// Overrides the value computed in Sync(Character) until the next Sync(Character) call.
        /// </summary>
        public void SetRemoveButtonState(bool isAvailable)
        {
            _hasRemoveButton.Value.Value = isAvailable;
        }

        /// <summary>
        /// Shows a character without an owned instance at level 1 with no perk levels; perks, rent
        /// flags and the stored character are left as they were.
        /// </summary>
        public void Sync(CharacterDescription description)
        {
            Sync(description, 1, new Dictionary<int, int>());
        }

        private void Sync(CharacterDescription description, int level, IReadOnlyDictionary<int, int> perks)
        {
            // Releases the holders taken by the previous sync and empties the params widget before
            // new assets and params are added, so repeated syncs do not pile up.
            ResourcesAggregator.ReleaseAllAssetHolders();
            _paramsWidget.RemoveAll();

            // Default level for description-only cards; Sync(Character) overwrites it afterwards.
            _characterLevel.Text.Value = "1";

            var key = description.Id.Value;
            _characterName.Text.Value = Localization.GetCharacterName(description);
            var descriptionPath = ResourcesPathUtils.MakeCharacterViewDescriptionPath(key);
            // The handle's Value is read right away, so this code treats the load as already
            // finished.
            var descriptionRequestHandle = ResourcesAggregator.GetAsset<GameObject>(descriptionPath, "lobbyResourcesContext");

            // The prefab must carry an IViewCharacterDescription component; Unity's GetComponent
            // returns null when it is missing, and the next line would then throw.
            var characterViewDescription = descriptionRequestHandle.Value.GetComponent<IViewCharacterDescription>();
            _characterGameplayType.Text.Value = Localization.GetCharacterGamePlayTypeTranslate(characterViewDescription.GameplayType);
            _characterIcon.Img.Value = characterViewDescription.CharacterIcon;
            _description.Text.Value = Localization.GetTranslate(characterViewDescription.DescriptionLocalizationKey);

            // The gameplay-type asset path comes from the prefab's view description, not from the
            // model description.
            var gamePlayTypePath = ResourcesPathUtils.MakeGameplayTypePath(characterViewDescription.GameplayType);
            var gameplayTypeRequestHandle = ResourcesAggregator.GetAsset<GameplayTypeDescription>(gamePlayTypePath, "lobbyResourcesContext");

            // The faction asset supplies both specialization icons.
            var factionPath = ResourcesPathUtils.MakeFactionPath(description.Faction.Get().Name);
            var factionRequestHandle = ResourcesAggregator.GetAsset<FaсtionDescription>(factionPath, "lobbyResourcesContext");
            _characterGameplayTypeIcon.Img.Value = gameplayTypeRequestHandle.Value.GameplayTypeIcon;
            _firstSpecializationIcon.Img.Value = factionRequestHandle.Value.FirstSpecializationIcon;
            _secondSpecializationIcon.Img.Value = factionRequestHandle.Value.SecondSpecializationIcon;

            // The ability data comes from the same prefab as the character view description.
            var abilityDescription = descriptionRequestHandle.Value.GetComponent<IViewAbilityDescription>();
            _abilityIcon.Img.Value = abilityDescription.Icon;
            _activeAbilityName.Text.Value = Localization.GetTranslate(abilityDescription.KeyActiveAbilityName);
            _activeAbilityShortDescription.Text.Value =
                Localization.GetTranslate(abilityDescription.KeyActiveAbilityEffectShortDescription);
            _activeAbilityLongDescription.Text.Value =
                Localization.GetTranslate(abilityDescription.KeyActiveAbilityEffectLongDescription);
            _passiveAbilityName.Text.Value = Localization.GetTranslate(abilityDescription.KeyPassiveAbilityName);
            // The passive ability level is always shown as "1" here; Sync(Character) does not
            // change it.
            _passiveAbilityLevel.Text.Value = "1";

            SyncSlots(description);

            // The level and perk dictionary reach the params widget only here, so description-only
            // cards show level-1 stats with no perks.
            _paramsWidget.SyncParams(description, descriptionPath, level, perks);
        }


        public void SetHighlight(bool isHighlighted)
        {
            _isHighlighted.Value.Value = isHighlighted;
        }

        private void SyncPerks(Character character)
        {
            // A character whose description has no faction cannot be shown with perks, so the
            // exception names the character id.
            if (character.Description.Faction.TryGet(out var faction) == false)
                throw new Exception($"{this}. Character: {character.Description.Id} not found faction");

            var factionPath = ResourcesPathUtils.MakeFactionPath(faction.Name);
            // The same faction path that supplies the FaсtionDescription icons in Sync is loaded
            // here as IPerkDescriptions.
            var perkDescriptions = ResourcesAggregator.GetAsset<IPerkDescriptions>(factionPath, "lobbyResourcesContext");
            // The character must implement IUpgradableItem; otherwise the cast throws
            // InvalidCastException.
            var item = (IUpgradableItem)character;
            _perksController.Sync(item, perkDescriptions.Value);
            _perkListComponent.Sync(character);
        }

        private void SyncSlots(CharacterDescription character)
        {
            // All three weights are seeded with zero, and slots of any other weight are skipped by
            // the ContainsKey check below.
            var weaponSlotsCount = new Dictionary<WeaponWeight, int>
            {
                { WeaponWeight.Light, 0 },
                { WeaponWeight.Medium, 0 },
                { WeaponWeight.Heavy, 0 },
            };

            foreach (var slot in character.WeaponSlotsForEquipment)
            {
                if (weaponSlotsCount.ContainsKey(slot.Weight))
                    weaponSlotsCount[slot.Weight]++;
            }

            // Clearing first keeps a resync from stacking the new entries onto the old ones.
            _slotsComponent.Model.Clear();
            var index = 0;
            // Example: slots Light, Light, Heavy give counts Light 2, Medium 0, Heavy 1; Medium is
            // skipped, so two entries are added under keys "0" and "1", in the dictionary's
            // enumeration order.
            foreach (var weaponSlot in weaponSlotsCount)
            {
                if (weaponSlot.Value == 0)
                    continue;

                // Each entry holds a "viewDescription" text with the slot widget prefab path and a
                // "slotsCount" text with the number of slots.
                var container = new ModelsComponentContainer();
                var slotContainer =
                    container.RegistryComponent("viewDescription", new ModelComponentText());
                container.RegistryComponent("slotsCount", new ModelComponentText()).Text.Value =
                    $"{weaponSlot.Value}";

                slotContainer.Text.Value = GetPrefabForWeight(weaponSlot.Key);
                _slotsComponent.Model.Add(index.ToString(), container);
                index++;
            }
        }

        /// <summary>
        /// Only the three seeded weights ever reach this from SyncSlots, so the default branch is
        /// not hit from this class.
        /// </summary>
        private string GetPrefabForWeight(WeaponWeight weight)
        {
            switch (weight)
            {
                case WeaponWeight.Light: return GuiMap.Widgets.HangarCharacterSlotLight.PathToPrefab;
                case WeaponWeight.Medium: return GuiMap.Widgets.HangarCharacterSlotMedium.PathToPrefab;
                case WeaponWeight.Heavy: return GuiMap.Widgets.HangarCharacterSlotHeavy.PathToPrefab;
                default: throw new NotImplementedException($"{this}. Not supported: {weight}");
            }
        }

        /// <summary>
        /// Only the card button's handler is removed here; the remove-button listener was added
        /// through the SubscribeAggregator instead.
        /// </summary>
        protected override void CustomUninit()
        {
            base.CustomUninit();
            _button.OnClick.RemoveSubscription(HandleClick);
        }

        // Компоненты
        ModelComponentImage _abilityIcon;
        ModelComponentText _activeAbilityLongDescription;
        ModelComponentText _activeAbilityShortDescription;
        ModelComponentText _activeAbilityName;
        GuiComponentButton _button;
        ModelComponentText _characterGameplayType;
        ModelComponentImage _characterGameplayTypeIcon;
        ModelComponentImage _characterIcon;
        ModelComponentText _characterLevel;
        ModelComponentText _characterName;
        ModelComponentBool _equipped;
        ModelComponentImage _firstSpecializationIcon;
        ModelComponentBool _isHighlighted;
        GuiControllerParamsComponent _paramsWidget;
        ModelComponentText _passiveAbilityLevel;
        ModelComponentText _passiveAbilityName;
        GuiControllerUpgradedPerkListComponent _perkListComponent;
        GuiControllerItemSimplePerks _perksController;
        ModelComponentImage _secondSpecializationIcon;
        /// <summary>
        /// Holds one entry per weight with at least one slot, keyed "0", "1", … in build order.
        /// </summary>
        ModelComponentDictionaryComponentsContainer _slotsComponent;
        ModelComponentBool _isPremium;
        ModelComponentBool _isLocked;
        ModelComponentBool _hasRemoveButton;
        private ModelComponentText _description;
    }
}
