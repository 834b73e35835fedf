/*
 * Builds the hangar character overview screen from its view model: three action buttons, a weapons
 * dashboard, a navigation widget and a detail character card, all registered in one inner
 * components container. The button clicks are re-sent as the screen's own events, so listeners
 * subscribe to the screen rather than to the buttons. The upgrade and equip highlight flags live
 * on the view model and are set through the two setters.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarOverviewCharacterScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClickSwitchCharacter { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickUpgradeCharacter { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickUnlockCharacter { get; } = new GameEvent<GameEventArgs>();

        public GuiControllerHangarWeaponsDashboard WeaponsDashboard { get; private set; }

        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }

        public GuiControllerHangarCharacter DetailCharacterController { get; private set; }

        private ModelComponentBool _upgradeButtonHighlight;
        private ModelComponentBool _equipButtonHighlight;

        protected override void CustomInit()
        {
            base.CustomInit();

            // The inner container wraps the screen's ViewModel, and every child below is
            // registered in it by name.
            var components = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var switchCharacterButton = components.RegistryComponent("switchCharacterButton", new GuiComponentButton());
            // Each button's click is forwarded to the matching public event through the base
            // SubscribeAggregator.
            SubscribeAggregator.Redispatch(switchCharacterButton.OnClick, OnClickSwitchCharacter);
            var upgradeCharacterButton = components.RegistryComponent("upgradeCharacterButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(upgradeCharacterButton.OnClick, OnClickUpgradeCharacter);
            var unlockButton = components.RegistryComponent("unlockButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(unlockButton.OnClick, OnClickUnlockCharacter);

            WeaponsDashboard = components.RegistryComponent("weapons", new GuiControllerHangarWeaponsDashboard());

            NavigationWidget = components.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            // The screen title is set as a localization key, which the navigation widget
            // translates.
            NavigationWidget.SetScreenName("hangar_overview_character_screen_name");

            // The detail card gets a fixed id of 0, so its OnClick carries that id rather than the
            // id of the character shown; it is filled later through its Sync methods.
            DetailCharacterController = components.RegistryComponent("characterDetailWidget",
                new GuiControllerHangarCharacter(Talvitec.Meta.Engine.Core.Engine.Model.ItemId.ValueOf(0)));
            // The highlight flags are registered on the ViewModel directly, not in the inner
            // components container.
            _upgradeButtonHighlight = ViewModel.Registry<ModelComponentBool>("upgradeButtonHighlight");
            _equipButtonHighlight = ViewModel.Registry<ModelComponentBool>("isEquipButtonHighlighted");
        }

        public void SetUpgradeButtonHighlight(bool isHighlighted)
        {
            _upgradeButtonHighlight.Value.Value = isHighlighted;
        }

        public void SetEquipButtonHighlight(bool isHighlighted)
        {
            _equipButtonHighlight.Value.Value = isHighlighted;
        }
    }
}
