/*
 * Drives the faction selection screen, made of three tabs that each carry a "dropTeamId" text
 * component, a room-id toggle, a settings button and a next button. Clicking a tab selects it and
 * raises the selected flag. Clicking next reads the selected tab's dropTeamId text and raises
 * OnSelect with that text and the toggle state. Settings clicks pass unchanged through
 * OnClickSettings. InitTabs runs first in CustomInit, so the "tabs" component is registered before
 * the others.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.SelectFactionScreen
{
    /// <summary>
    /// Payload for OnSelect: whether the player chose to enter with a room id, and the dropTeamId
    /// text of the tab that was selected when next was clicked.
    /// </summary>
    public class SelectFractionScreenArgs : GameEventArgs
    {
        public readonly bool EnterWithRoomId;
        public readonly string FractionId;

        public SelectFractionScreenArgs(bool enterWithRoomId, string fractionId)
        {
            EnterWithRoomId = enterWithRoomId;
            FractionId = fractionId;
        }
    }

    public class GuiControllerSelectFactionScreen: GuiControllerShooterBase<ModelsComponentContainer>
    {
        
        /// <summary>
        /// AddTab registers each tab's text component under this key and HandleClickNext reads it
        /// back by the same key, so the two must match.
        /// </summary>
        private const string DropTeamId = "dropTeamId";
        public GameEvent<SelectFractionScreenArgs> OnSelect { get; } = new GameEvent<SelectFractionScreenArgs>();
        public GameEvent<GameEventArgs> OnClickSettings { get; } = new GameEvent<GameEventArgs>();
        
        private ModelComponentClicked _enterWithRoomIdButton;
        private ModelComponentBool _enterWithRoomIdState;
        private ModelComponentBool _influencersContent;
        private ModelComponentClicked _nextButton;
        private ModelComponentBool _selectedState;
        private GUIControllerTabsContainer _tabs;

        protected override void CustomInit()
        {
            base.CustomInit();
            InitTabs();
            _selectedState = ViewModel.RegistryComponent<ModelComponentBool>("selectedState", new ModelComponentBool());
            _nextButton = ViewModel.RegistryComponent<ModelComponentClicked>("nextButton", new ModelComponentClicked());
            var settingsButton = ViewModel.RegistryComponent<ModelComponentClicked>("settingsButton", new ModelComponentClicked());
            SubscribeAggregator.ListenEvent(_nextButton.OnEvent, HandleClickNext);
            SubscribeAggregator.ListenEvent(settingsButton.OnEvent, HandleClickSettings);
            _enterWithRoomIdButton = ViewModel.RegistryComponent<ModelComponentClicked>("roomIdToggleButton", new ModelComponentClicked());
            _enterWithRoomIdState = ViewModel.RegistryComponent<ModelComponentBool>("roomIdToggle", new ModelComponentBool());
            SubscribeAggregator.ListenEvent(_enterWithRoomIdButton.OnEvent, HandleClickToggleEnterWithRoomId);
            _influencersContent = ViewModel.RegistryComponent<ModelComponentBool>("influencersContent", new ModelComponentBool());
        }

        /// <summary>
        /// Writes the flag straight to the bound "influencersContent" component, which exists only
        /// after CustomInit has run.
        /// </summary>
        public void SetInfluencersContent(bool isInfluences)
        {
            _influencersContent.Value.Value = isInfluences;
        }
        
        private void HandleClickToggleEnterWithRoomId(object sender, GameEventArgs args)
        {
            // Only flips the stored toggle; its value is read when next is clicked, so toggling
            // several times before then has no other effect here.
            _enterWithRoomIdState.Value.Value = !_enterWithRoomIdState.Value.Value;
        }

        private void HandleClickSettings(object sender, GameEventArgs args)
        {
            OnClickSettings.Dispatch(this, args);
        }

        private void HandleClickNext(object sender, GameEventArgs args)
        {
            // Needs a selected tab; the cast holds because AddTab registers a ModelComponentText
            // under this key for every tab.
            var dropTeamId =
                (ModelComponentText) _tabs.ViewModel.Tabs.SelectedTab.Value.ComponentContainer.ComponentsModels[
                    DropTeamId];
            OnSelect.Dispatch(this, new SelectFractionScreenArgs(_enterWithRoomIdState.Value.Value,
                dropTeamId.Text.Value));
        }
        
        private void InitTabs()
        {
            _tabs = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>();
            AddTab("BastionTab");
            AddTab("HermitTab");
            AddTab("EmpyrealTab");
            // Exposes the inner controller's tab collection to the view under "tabs".
            ViewModel.RegistryComponent("tabs", _tabs.ViewModel.Tabs);
            SubscribeAggregator.ListenEvent(_tabs.OnTabClick, HandleTabClick);
        }

        private void AddTab(string tabId)
        {
            _tabs.AddTab<GuiControllerDefaultTab, GUIModelTab>(tabId).ComponentContainer.ViewModel
                .RegistryComponent<ModelComponentText>(DropTeamId, new ModelComponentText());
        }

        private void HandleTabClick(object sender, TabEventArgs args)
        {
            // Selects the tab by the clicked model's ID; the selected flag is set to true here and
            // nothing in this class sets it back to false.
            _tabs.SelectTab(args.Model.ID.Value);
            _selectedState.Value.Value = true;
        }
    }
}
