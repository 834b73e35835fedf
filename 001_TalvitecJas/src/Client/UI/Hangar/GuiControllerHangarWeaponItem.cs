/*
 * Backs one weapon entry in the hangar, either a weapon card or a weapon slot. CustomInit
 * registers the named model components for name, level, power, icon, weight flags, stats,
 * equipped, premium, locked and highlight, and ToHasWeaponState fills them from a Weapon. The
 * constructor decides what a button click reports: an ItemId leads to OnClickItem, a SlotNumber to
 * OnClickSlot, and the parameterless form to nothing. Weapon description assets loaded by
 * ToHasWeaponState are kept in _resourceHolders and released together in CustomUninit, which also
 * removes the click subscription. The public setters use fields assigned in CustomInit, so they
 * only work after it.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarWeaponItem : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly ILocalizationManager _localizationManager;
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        /// <summary>
        /// Set by at most one constructor. HandleClick tests it for null to decide whether
        /// OnClickItem fires.
        /// </summary>
        public readonly ItemId Id = null;
        public readonly SlotNumber Slot = null;

        private ModelComponentText _ammoCapacity;
        private GuiComponentButton _button;
        private ModelComponentText _damage;
        private ModelComponentText _fireRate;
        private ModelComponentBool _hasWeaponState;
        private ModelComponentBool _heavyComponent;
        private ModelComponentBool _isHighlighted;
        private ModelComponentText _level;
        private ModelComponentBool _lightComponent;
        private ModelComponentBool _mediumComponent;
        private ModelComponentText _power;
        private ModelComponentText _range;
        private ModelComponentText _reloadTime;
        private ModelComponentImage _weaponIcon;
        private ModelComponentText _weaponName;
        private ModelComponentBool _equippedComponent;
        private ModelComponentBool _isPremium;
        private ModelComponentBool _isLocked;

        /// <summary>
        /// Each ToHasWeaponState call appends one handle. They are held until CustomUninit releases
        /// them all.
        /// </summary>
        private readonly List<IResourceHolder> _resourceHolders = new();

        public GameEvent<GameEventSimpleArg<ItemId>> OnClickItem { get; } = new();
        public GameEvent<GameEventSimpleArg<SlotNumber>> OnClickSlot { get; } = new();

        /// <summary>
        /// Neither Id nor Slot is set, so clicks dispatch no event.
        /// </summary>
        public GuiControllerHangarWeaponItem()
        {
        }

        public GuiControllerHangarWeaponItem(ItemId id)
        {
            Id = id;
        }

        public GuiControllerHangarWeaponItem(SlotNumber slotNumber)
        {
            Slot = slotNumber;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            // Every component and the button are registered into the current value of the model's
            // sub-component container.
            var modelComponentContainer = Model.ComponentContainer.Value;

            _button = RegistryInnerController(
                new GuiComponentButton(
                    "button", modelComponentContainer
                ));
            // Paired with RemoveSubscription in CustomUninit.
            _button.OnClick.AddSubscription(HandleClick);

            _hasWeaponState = modelComponentContainer.RegistryComponent("hasWeaponState", new ModelComponentBool());
            _weaponName = modelComponentContainer.RegistryComponent("weaponName", new ModelComponentText());
            _level = modelComponentContainer.RegistryComponent("level", new ModelComponentText());
            _power = modelComponentContainer.RegistryComponent("power", new ModelComponentText());
            _weaponIcon = modelComponentContainer.RegistryComponent("weaponIcon", new ModelComponentImage());
            _lightComponent = modelComponentContainer.RegistryComponent("lightState", new ModelComponentBool());
            _mediumComponent = modelComponentContainer.RegistryComponent("mediumState", new ModelComponentBool());
            _heavyComponent = modelComponentContainer.RegistryComponent("heavyState", new ModelComponentBool());
            _damage = modelComponentContainer.RegistryComponent("damageParam", new ModelComponentText());
            _range = modelComponentContainer.RegistryComponent("rangeParam", new ModelComponentText());
            _fireRate = modelComponentContainer.RegistryComponent("fireRateParam", new ModelComponentText());
            _reloadTime = modelComponentContainer.RegistryComponent("reloadParam", new ModelComponentText());
            _ammoCapacity = modelComponentContainer.RegistryComponent("ammoParam", new ModelComponentText());
            _equippedComponent = modelComponentContainer.RegistryComponent("equipped", new ModelComponentBool());
            // Forced to false so the item starts without a highlight.
            _isHighlighted = modelComponentContainer.Registry<ModelComponentBool>("isHighlighted");
            _isHighlighted.Value.Value = false;
            _isPremium = modelComponentContainer.Bool("isPremium");
            _isLocked = modelComponentContainer.Bool("isLocked");
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            // The two checks are independent. Each constructor sets at most one of Id and Slot, so
            // a click fires at most one event.
            if (Id != null)
            {
                OnClickItem.Dispatch(this, new GameEventSimpleArg<ItemId>(Id));
            }

            if (Slot != null)
            {
                OnClickSlot.Dispatch(this, new GameEventSimpleArg<SlotNumber>(Slot));
            }
        }

        public void ChangeSelect(bool select)
        {
            // Selection is forwarded to the button controller rather than kept as a model flag.
            _button.SetSelect(select);
        }

        public void ChangeEquipped(bool equipped)
        {
            _equippedComponent.Value.Value = equipped;
        }

        public void ToEmptySlotState()
        {
            // Only the flag changes; the text and icon from an earlier ToHasWeaponState stay in
            // their components.
            _hasWeaponState.Value.Value = false;
        }

        public void ToHasWeaponState(Weapon weapon)
        {
            // The weapon is viewed through IUpgradableItem to read UpgradableTrait.Level for the
            // level text.
            IUpgradableItem upgradableModel = weapon;

            var description = weapon.Description;

            _power.Text.Value = description.Power.ToString();

            // The localization key is the description id with the prefix "weapon_name_", so an id
            // "rifle" would look up "weapon_name_rifle".
            string name = "weapon_name_" + description.Id.Value;
            _weaponName.Text.Value = _localizationManager.GetTranslate(name);

            // Sets the light, medium or heavy flag from the description's weight.
            SyncTypeSlotWidget(description.Weight);

            string pathToDescription = ResourcesPathUtils.MakeWeaponViewDescriptionPath(description.Id.Value);
            var handle = _resourceContextManager.GetAsset<UnityEngine.GameObject>(pathToDescription, "lobbyResourcesContext");
            // Kept rather than released right away; CustomUninit releases it with the other
            // handles.
            _resourceHolders.Add(handle);
            
            var viewWeaponDescription = handle.Value.GetComponent<IWeaponViewDescription>();
            _weaponIcon.Img.Value = viewWeaponDescription.WeaponIcon;

            _damage.Text.Value = weapon.Description.Damage.ToString();
            // The two bounds are joined with a hyphen: MinRange 5 and MaxRange 20 show "5-20".
            _range.Text.Value = $"{weapon.Description.MinRange}-{weapon.Description.MaxRange}";
            _fireRate.Text.Value = weapon.Description.FireRate.ToString();
            _reloadTime.Text.Value = weapon.Description.ReloadTime.ToString();
            _ammoCapacity.Text.Value = weapon.Description.AmmoCapacity.ToString();
            _level.Text.Value = $"{upgradableModel.UpgradableTrait.Level}";

            _hasWeaponState.Value.Value = true;
            // Rented with rent gives isPremium true and isLocked false; rented without rent gives
            // the reverse; not rented sets both false.
            _isPremium.Value.Value = weapon.IsRented() && _playerManager.HasRent();
            _isLocked.Value.Value = weapon.IsRented() && _playerManager.HasRent() == false;
        }

        public void SetHighlight(bool isHighlighted)
        {
            _isHighlighted.Value.Value = isHighlighted;
        }

        private void SyncTypeSlotWidget(WeaponWeight weight)
        {
            // At most one flag is true. A weight other than these three leaves all of them false.
            _lightComponent.Value.Value = weight == WeaponWeight.Light;
            _mediumComponent.Value.Value = weight == WeaponWeight.Medium;
            _heavyComponent.Value.Value = weight == WeaponWeight.Heavy;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            _button.OnClick.RemoveSubscription(HandleClick);

            foreach (var resourceHolder in _resourceHolders)
            {
                _resourceContextManager.ReleaseAssetHolder(resourceHolder);
            }

            // Clearing the list means a later init and uninit cycle does not release these handles
            // a second time.
            _resourceHolders.Clear();
        }
    }
}
