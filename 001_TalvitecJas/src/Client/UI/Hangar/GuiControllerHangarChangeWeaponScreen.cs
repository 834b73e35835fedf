/*
 * Builds the change-weapon screen from an inner container over the view model. That container
 * registers a weapons dashboard, a weapon detail widget, a navigation widget, and switch, upgrade
 * and buy buttons whose clicks are forwarded through the three public events. Whenever the
 * dashboard reports a selection or equip change, UpdateEquipped recomputes whether switching is
 * possible and whether the upgrade button is shown. Showing the upgrade button also requires
 * weapon upgrades to be unlocked in the locked-content manager. Public setters toggle selection
 * and highlight flags for an owner that drives the screen.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarChangeWeaponScreen : GuiControllerShooterBase <ModelsComponentContainer> 
    {
        [Inject] private readonly ILockedContentManager _lockedContent = null;
        
        private ModelComponentBool _hasSelectionComponent;
        private ModelComponentBool _canSwitchComponent;

        private ModelComponentBool _isEquipButtonHighlighted;
        
        public GuiControllerHangarWeaponsDashboard WeaponsDashboard { get; private set; }
        public GuiControllerDetailWeaponDescriptionComponent DetailWeaponDescriptionWidget { get; private set; } 
        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }
        
        public GameEvent<GameEventArgs> OnClickChangeWeapon { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickBuyWeapon { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickUpgrade { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentBool _upgradeButtonHighlight;
        private ModelComponentBool _hasUpgradeButton;

        protected override void CustomInit()
        {
            base.CustomInit();
            _hasSelectionComponent = ViewModel.Bool("hasSelection");
            _canSwitchComponent = ViewModel.Bool("canSwitch");
            _hasUpgradeButton = ViewModel.Bool("hasUpgradeButton");
            
            _isEquipButtonHighlighted = ViewModel.Registry<ModelComponentBool>("isEquipButtonHighlighted");
            
            var innerControllers = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            WeaponsDashboard = innerControllers.RegistryComponent(
                "weapons", new GuiControllerHangarWeaponsDashboard());
            SubscribeAggregator.ListenEvent<GameEventSimpleArg<ItemId>>(
                WeaponsDashboard.OnChangeEquippedWeapon, UpdateEquipped);
            SubscribeAggregator.ListenEvent<GameEventSimpleArg<ItemId>>(
                WeaponsDashboard.OnSelectWeapon, UpdateEquipped);
            // Runs once at init so the flags match the dashboard's starting state. It needs
            // _canSwitchComponent and _hasUpgradeButton bound above and the dashboard registered
            // just before.
            UpdateEquipped();
            
            DetailWeaponDescriptionWidget = innerControllers.RegistryComponent(
                "detailWeaponDescription", new GuiControllerDetailWeaponDescriptionComponent());
            NavigationWidget = innerControllers.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            // Sets the screen title by localization key.
            NavigationWidget.SetScreenName("hangar_change_weapon_screen_name");

            _upgradeButtonHighlight = ViewModel.Registry<ModelComponentBool>("upgradeButtonHighlight");

            var switchWeaponButton = innerControllers.RegistryComponent(
                "switchWeaponButton", new GuiComponentButton());
            // Each button's click is re-dispatched unchanged as the matching public event.
            SubscribeAggregator.Redispatch<GameEventArgs>(switchWeaponButton.OnClick, OnClickChangeWeapon);
            var upgradeWeaponButton = innerControllers.RegistryComponent(
                "upgradeWeaponButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch<GameEventArgs>(upgradeWeaponButton.OnClick, OnClickUpgrade);

            var buyWeaponButton = innerControllers.RegistryComponent(
                "buyWeaponButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch<GameEventArgs>(buyWeaponButton.OnClick, OnClickBuyWeapon);
        }

        /// <summary>
        /// Adapter with the event handler signature for both dashboard events; the arguments are
        /// ignored.
        /// </summary>
        private void UpdateEquipped(object sender, GameEventSimpleArg<ItemId> args)
        {
            UpdateEquipped();
        }

        public void SetEquipButtonHighlight(bool isHighlighted)
        {
            _isEquipButtonHighlighted.Value.Value = isHighlighted;
        }

        private void UpdateEquipped()
        {
            bool selectedNotEquipped = WeaponsDashboard.SelectedWeaponId != WeaponsDashboard.EquippedWeaponId;
            
            // Switching is offered when nothing is equipped or the selection differs from the
            // equipped weapon. Equipped 2 with selected 5 gives true, and equipped 2 with selected
            // 2 gives false.
            bool canSwitchWeapon = WeaponsDashboard.EquippedWeaponId == null || selectedNotEquipped;
            _canSwitchComponent.Value.Value = canSwitchWeapon;

            // The upgrade button takes the place of switching. It shows only when the selected
            // weapon is the equipped one and WeaponUpgrades is unlocked, so with nothing equipped
            // it stays hidden.
            _hasUpgradeButton.Value.Value = !canSwitchWeapon 
                && _lockedContent.IsUnlocked(LockableContent.WeaponUpgrades);
        }

        public void ChangeHasSelectionState(bool hasSelectionWeapon)
        {
            _hasSelectionComponent.Value.Value = hasSelectionWeapon;
        }

        public void SetUpgradeButtonHighlight(bool isHighlighted)
        {
            _upgradeButtonHighlight.Value.Value = isHighlighted;
        }
    }
}
