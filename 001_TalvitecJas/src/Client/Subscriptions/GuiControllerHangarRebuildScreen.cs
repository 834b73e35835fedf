/*
 * Builds the hangar rebuild screen as a list of cards, one per character with its weapons, and
 * relays four button clicks as public events. Callers call AddCharacter once per character after
 * CustomInit has set up the cards container; each call appends a card under the next running
 * index. Icons are read from view description prefabs and cached per item id for the controller's
 * lifetime.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;


namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerHangarRebuildScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnToHangarClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnRemoveLockedContentClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnBuySubscriptionClick { get; } = new GameEvent<GameEventArgs>();

        private GuiControllersComponentContainer _innerController;
        private ModelComponentDictionaryComponentsContainer _container;
        /// <summary>
        /// Icon cache keyed by item id. Adding the same character or weapon again reuses its sprite
        /// instead of loading the prefab a second time.
        /// </summary>
        private readonly Dictionary<ItemId, Sprite> _iconsCache = new Dictionary<ItemId, Sprite>();
        /// <summary>
        /// Running key for the next card. It only grows, so an existing card is never overwritten.
        /// </summary>
        private int _characterIndex;

        protected override void CustomInit()
        {
            base.CustomInit();
            _innerController = CreateDefaultInnerController(ViewModel);
            GuiComponentButton backButton = _innerController.Registry<GuiComponentButton>("backButton");
            SubscribeAggregator.Redispatch(backButton.OnClick, OnBackClick);
            GuiComponentButton toHangarButton = _innerController.Registry<GuiComponentButton>("toHangarButton");
            SubscribeAggregator.Redispatch(toHangarButton.OnClick, OnToHangarClick);
            GuiComponentButton removeLockedContentButton =
                _innerController.Registry<GuiComponentButton>("removeLockedContentButton");
            SubscribeAggregator.Redispatch(removeLockedContentButton.OnClick, OnRemoveLockedContentClick);
            GuiComponentButton buySubscriptionButton = _innerController.Registry<GuiComponentButton>("buySubscriptionButton");
            SubscribeAggregator.Redispatch(buySubscriptionButton.OnClick, OnBuySubscriptionClick);
            _container = ViewModel.Container("cardsContainer");
        }

        public void AddCharacter(Character character, List<Weapon> weapons)
        {
            ModelsComponentContainer characterContainer = new ModelsComponentContainer();
            // Card keys are the running index as a string: the first call adds "0" and the second
            // adds "1".
            _container.Model.Add(_characterIndex.ToString(), characterContainer);
            characterContainer.Image("characterIcon").Img.Value = GetRobotIcon(character);
            // The rented state is stored per character so the card can mark it; weapons get only
            // an icon.
            characterContainer.Bool("isCharacterRented").Value.Value = RentableItemMixin.IsRented(character);
            ModelComponentDictionaryComponentsContainer weaponsContainer = characterContainer.Container("weaponsContainer");

            // Weapon keys restart at zero in each card, so a character with three weapons gets
            // entries "0", "1" and "2" inside its own weaponsContainer.
            foreach ((Weapon weapon, int weaponIndex) in weapons.Enumerate())
            {
                ModelsComponentContainer weaponContainer = new ModelsComponentContainer();
                weaponsContainer.Model.Add(weaponIndex.ToString(), weaponContainer);
                weaponContainer.Image("weaponIcon").Img.Value = GetWeaponIcon(weapon);
            }

            _characterIndex++;
        }

        private Sprite GetRobotIcon(Character character)
        {
            // The prefab path is built from the description id, but the cache key is the item id.
            // Two items that share a description are therefore each loaded once.
            string path = ResourcesPathUtils.MakeCharacterViewDescriptionPath(character.Description.Id.Value);

            return GetItemIcon<IViewCharacterDescription>(
                character.Id,
                path,
                description => description.CharacterIcon
            );
        }

        private Sprite GetWeaponIcon(Weapon weapon)
        {
            string path = ResourcesPathUtils.MakeWeaponViewDescriptionPath(weapon.Description.Id.Value);

            return GetItemIcon<IWeaponViewDescription>(
                weapon.Id,
                path,
                description => description.WeaponIcon
            );
        }

        private Sprite GetItemIcon<TDescription>(ItemId id, string path, Func<TDescription, Sprite> spriteAccessor)
        {
            // Checking the cache first keeps the Add call below from ever meeting a duplicate key.
            if (_iconsCache.TryGetValue(id, out Sprite icon))
            {
                return icon;
            }

            // Loads the view description prefab from the lobby resources context and takes the
            // component of the requested description type. spriteAccessor then picks the icon from
            // it.
            TDescription description = _resourcesAggregator.GetAsset<GameObject>(path, "lobbyResourcesContext")
                .Value.GetComponent<TDescription>();
            icon = spriteAccessor(description);
            _iconsCache.Add(id, icon);

            return icon;
        }
    }
}
