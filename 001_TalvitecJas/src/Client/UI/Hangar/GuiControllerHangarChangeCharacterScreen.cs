/*
 * Builds the change-character screen from an inner container over the same view model. That
 * container registers the switch and buy buttons, a characters dashboard, a detail character
 * widget and a navigation widget by name. Button clicks pass straight out through
 * OnSwitchCharacter and OnBuyCharacter for an owner to handle. When the dashboard's selection or
 * equipped character changes, the screen recomputes whether the selected character is already
 * equipped, which disables the switch button and sets the isEquipped flag. The remaining public
 * setters only toggle view flags for buy availability, selection and button highlights.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarChangeCharacterScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GuiControllerHangarCharactersDashboard CharactersDashboard { get; private set; }
        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }
        public GuiControllerHangarCharacter DetailCharacterController { get; private set; }

        private ModelComponentBool _equipButtonHighlight;
        private ModelComponentBool _hasSelectionComponent;
        private ModelComponentBool _upgradeButtonHighlight;
        private ModelComponentBool _isEquipped;
        private GuiComponentButton _switchCharacterButton;

        public GameEvent<GameEventArgs> OnSwitchCharacter { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnBuyCharacter { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentBool _hasBuyButton;

        protected override void CustomInit()
        {
            base.CustomInit();
            var innerControllers = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _switchCharacterButton = innerControllers.RegistryComponent(
                "switchCharacterButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch<GameEventArgs>(_switchCharacterButton.OnClick, OnSwitchCharacter);
            var buyButton = innerControllers.RegistryComponent(
                "buyButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch<GameEventArgs>(buyButton.OnClick, OnBuyCharacter);
            _hasBuyButton = ViewModel.Bool("hasBuyButton");
            CharactersDashboard = innerControllers.RegistryComponent(
                "characters", new GuiControllerHangarCharactersDashboard());
            DetailCharacterController = innerControllers.RegistryComponent(
                "characterDetailWidget", new GuiControllerHangarCharacter(ItemId.ValueOf(0)));
            _hasSelectionComponent = ViewModel.Bool("hasSelection");
            _isEquipped = ViewModel.Bool("isEquipped");
            NavigationWidget = innerControllers.RegistryComponent(
                "navigation", new GuiControllerHangarNavigationWidget());
            // Sets the screen title by localization key.
            NavigationWidget.SetScreenName("hangar_change_character_screen_name");
            
            _equipButtonHighlight = ViewModel.Bool("isEquipButtonHighlighted");
            _upgradeButtonHighlight = ViewModel.Bool("upgradeButtonHighlight");
            
            // Selection changes and equip changes both lead to the same recompute; the event
            // payload is ignored.
            SubscribeAggregator.ListenEvent<GameEventSimpleArg<ItemId>>(
                CharactersDashboard.OnChangeEquippedCharacter, HandleChangeEquipped);
            SubscribeAggregator.ListenEvent<GameEventSimpleArg<ItemId>>(CharactersDashboard.OnSelectCharacter,
                HandleChangeSelected);
        }


        private void HandleChangeSelected(object sender, GameEventSimpleArg<ItemId> args)
        {
            UpdateEquipped();
        }

        private void HandleChangeEquipped(object sender, GameEventSimpleArg<ItemId> args)
        {
            UpdateEquipped();
        }

        private void UpdateEquipped()
        {
            bool hasEquipped = CharactersDashboard.EquippedCharacterId != null;
            bool hasSelection = CharactersDashboard.SelectedCharacterId != null;
            // If both ids are null this comparison is true, which is why hasEquipped and
            // hasSelection are also required below.
            bool isEquipped = CharactersDashboard.EquippedCharacterId == CharactersDashboard.SelectedCharacterId;
            
            // With equipped 3 and selected 3 the result is true, so the switch button is disabled
            // and isEquipped is set. Selecting 4, or having no equipped character, gives false and
            // re-enables the button.
            bool isAbleEquip = hasEquipped && hasSelection && isEquipped;
            
            _switchCharacterButton.SetDisable(isAbleEquip);
            _isEquipped.Value.Value = isAbleEquip;
        }

        /// <summary>
        /// Shows or hides the buy button through the hasBuyButton flag.
        /// </summary>
        public void SetBuyButtonState(bool isAvailable)
        {
            _hasBuyButton.Value.Value = isAvailable;
        }

        public void ChangeHasSelectionState(bool hasSelection)
        {
            _hasSelectionComponent.Value.Value = hasSelection;
        }

        public void SetEquipButtonHighlight(bool isHighlighted)
        {
            _equipButtonHighlight.Value.Value = isHighlighted;
        }

        public void SetUpgradeButtonHighlight(bool isHighlighted)
        {
            _upgradeButtonHighlight.Value.Value = isHighlighted;
        }
    }
}
