/*
 * Fills a weapon detail panel from either an owned weapon or a bare weapon description. It writes
 * the name, level, gameplay class icon and text, and description into model components, and fills
 * a parameters sub-widget. CustomInit binds every component by name from the model container and
 * must run before either Sync overload. Both public Sync overloads lead into the private Sync,
 * which clears the parameters widget, releases held assets, and loads the weapon's
 * view-description prefab from the lobby resource context. It then passes the level and perk
 * levels on to the parameters widget. Only the Weapon overload records CurrentWeapon and sets the
 * rent flags, and a remove-button click dispatches CurrentWeapon through OnRemoveClicked.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using UnityEngine;
using Zenject;
using Talvitec.Jas.Meta.Model.Rent;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerDetailWeaponDescriptionComponent: GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        
        private GuiControllerParamsComponent _paramsComponent;
        private ModelComponentText _weaponGamePlayType;
        private ModelComponentImage _weaponGamePlayTypeImage;
        private ModelComponentText _weaponLevelText;
        private ModelComponentText _weaponNameText;
        
        private ModelComponentBool _isPremium;
        private ModelComponentBool _isLocked;
        private ModelComponentBool _hasRemoveButton;
        public Weapon CurrentWeapon { get; private set; }

        public ModelComponentBool HasDescription { get; private set; }
        private ModelComponentText _description;

        public GameEvent<GameEventSimpleArg<Weapon>> OnRemoveClicked { get; } = new GameEvent<GameEventSimpleArg<Weapon>>();

        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;
            _weaponNameText = container.Text("weaponName");
            _weaponLevelText = container.Text("weaponLevel");
            _weaponGamePlayTypeImage = container.Image("gamePlayTypeImage");
            _weaponGamePlayType = container.Text("gamePlayType");
            _description = container.Text("description");
            HasDescription = container.Bool("hasDescription");
            // The description is shown by default; the property is public so an owner can hide it
            // after init.
            HasDescription.Value.Value = true;
            
            // The parameters widget shares this container, and the private Sync clears and refills
            // it on every call.
            _paramsComponent = RegistryInnerController(new GuiControllerParamsComponent("paramsWidget", container));

            _isPremium = container.Bool("isPremium");
            _isLocked = container.Bool("isLocked");
            _hasRemoveButton = container.Bool("hasRemoveButton");
            
            SubscribeAggregator.ListenEvent<GameEventArgs>(container.Clicked("removeButton").OnEvent, HandleRemoveClicked);
        }
        
        public void Sync(Weapon weapon)
        {
            CurrentWeapon = weapon;
            Sync(weapon.Description, UpgradableTraitCompanion.Level(weapon), UpgradableTraitCompanion.PerksLevels(weapon));
            _weaponLevelText.Text.Value = $"{UpgradableTraitCompanion.Level(weapon)}";

            // Rent state: a rented weapon with active rent is premium, while a rented weapon
            // without rent is locked (rented with HasRent false gives isPremium false and isLocked
            // true). A weapon that is not rented is neither, and the remove button shows only in
            // the first two cases.
            _isPremium.Value.Value = weapon.IsRented() && _playerManager.HasRent();
            _isLocked.Value.Value = weapon.IsRented() && !_playerManager.HasRent();
            _hasRemoveButton.Value.Value = _isPremium.Value.Value || _isLocked.Value.Value; 
        }

        /// <summary>
        /// Overrides the flag computed by Sync(Weapon) until the next Sync(Weapon) call.
        /// </summary>
        public void SetRemoveButtonState(bool isAvailable)
        {
            _hasRemoveButton.Value.Value = isAvailable;
        }

        /// <summary>
        /// Previews a description at the first level with no perk levels; CurrentWeapon and the
        /// rent flags keep whatever the last Sync(Weapon) set.
        /// </summary>
        public void Sync(WeaponDescription description)
        {
            Sync(description, UpgradableItemDefinitions.Item.FirstLevel, new Dictionary<int, int>());
        }
        
        private void Sync(WeaponDescription description, int level, IReadOnlyDictionary<int, int> perksLevel)
        {
            _paramsComponent.RemoveAll();
            _weaponLevelText.Text.Value = $"{level}";
            string localizationKey = $"weapon_name_{description.Id.Value}";
            _weaponNameText.Text.Value = Localization.GetTranslate(localizationKey);

            // Releases holders taken by earlier syncs before loading this weapon's prefab.
            ResourcesAggregator.ReleaseAllAssetHolders();
            string viewDescriptionPath = ResourcesPathUtils.MakeWeaponViewDescriptionPath(description.Id.Value);
            // The prefab is found by weapon id and must carry a WeaponViewDescription component,
            // which supplies the icon, class and description key used below.
            WeaponViewDescription viewDescription = ResourcesAggregator.GetAsset<GameObject>(viewDescriptionPath, "lobbyResourcesContext").Value
                .GetComponent<WeaponViewDescription>();

            _weaponGamePlayTypeImage.Img.Value = viewDescription.SpecializationDescription.Icon;
            _weaponGamePlayType.Text.Value = Localization.GetWeaponClass(viewDescription.Class);
            _description.Text.Value = Localization.GetTranslate(viewDescription.DescriptionLocalizationKey);
            
            _paramsComponent.SyncParams(description, viewDescriptionPath, level, perksLevel);
        }

        private void HandleRemoveClicked(object sender, GameEventArgs args)
        {
            OnRemoveClicked?.Dispatch(this, CurrentWeapon);
        }
    }
}
