/*
 * Runs the lobby's top menu: a tab container that holds one tab for each LobbyMenuTab passed to
 * SetupTabs, plus a fixed back tab. Tab clicks arrive in HandleClickMenuControlsTab, which raises
 * OnClickBack for the back tab and OnChangeStateRequest with the tab id for any other tab. Tab
 * highlight follows the content highlight controller's MenuTab value. It is recomputed whenever
 * that value changes and after each SetupTabs. The public methods write to the tab container, back
 * button and visibility flag that CustomInit creates, so CustomInit must run first.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Commons;              // Maybe<T>
using Zenject;
using GenericEventArg = Talvitec.Jas.Client.Core.EventsSystem.GenericEventArg<Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Client.UI.LobbyMainScreen.LobbyMenuTab>>;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerLobbyMenu
        : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventSimpleArg<string>> OnChangeStateRequest { get; } = new GameEvent<GameEventSimpleArg<string>>();
        public GameEvent<GameEventArgs> OnClickBack { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// The states whose tabs SetupTabs created. The back button is not in this list, so it
        /// survives SetupTabs and is never passed to the highlight helper.
        /// </summary>
        private readonly List<LobbyMenuTab> _tabs = new List<LobbyMenuTab>();

        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly IContentHighlightController _highlightController;

        private ModelComponentBool _visibilityComponent;

        private GUIControllerTabsContainer _menuTabs;
        private GuiControllerDefaultTab _backButton;
        /// <summary>
        /// Mirrors the back button's active state. It starts false, which matches the
        /// SetIsActive(false) call in CreateBackButton.
        /// </summary>
        private bool _backButtonIsActive;
        /// <summary>
        /// Tab id of the back button, checked during click handling to tell it apart from state
        /// tabs.
        /// </summary>
        private const string BackButtonTabId = "backButton";

        protected override void CustomInit()
        {
            base.CustomInit();
            
            // Any change of the highlighted MenuTab reruns UpdateTabsHighlight.
            SubscribeAggregator.ListenEvent(_highlightController.MenuTab.OnValueChanged, UpdateTabsHighlight);
            
            // [1-1. Создаем контроллер]
            var menuTabsModel = ViewModel.RegistryComponent("menuControlTabs", new ComponentModelTabsContainer());
            _menuTabs = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(
                new GUIModelTabsContainer(menuTabsModel));
            // [1-2. Подписываемся]
            SubscribeAggregator.ListenEvent(_menuTabs.OnTabClick, HandleClickMenuControlsTab);

            // Runs after _menuTabs exists, because the back button is added as a tab of that
            // container.
            CreateBackButton();

            // [2. Создаем модели]
            _visibilityComponent = ViewModel.RegistryComponent("visibility", new ModelComponentBool());

            // Завершающие операции
            Show();
        }

        private void CreateBackButton()
        {
            // The back button is a tab in the same container, so its click arrives in
            // HandleClickMenuControlsTab with the id "backButton".
            _backButton = _menuTabs.AddTab<GuiControllerDefaultTab, GUIModelTab>(BackButtonTabId);
            _backButton.SetName(_localization.GetTranslate("hangar_back_label"));
            _backButton.SetIsActive(false);
        }

        public void Select(LobbyMenuTab state)
        {
            _menuTabs.SelectTab(state.Name);
        }

        public void Show()
        {
            _visibilityComponent.Value.Value = true;
        }

        public void Hide()
        {
            _visibilityComponent.Value.Value = false;
        }

        public void ChangeActiveBackButton(bool isActive)
        {
            // Skips redundant calls: two calls with true in a row change the button only once.
            if (_backButtonIsActive == isActive)
                return;

            _backButton.SetIsActive(isActive);
            _backButtonIsActive = isActive;
        }

        // ========================================================
        // Методы подписки и обработки вкладок
        // ========================================================

        public void SetupTabs(IEnumerable<LobbyMenuTab> states)
        {
            // Removes each earlier tab by its state's Name before the new set is built; the back
            // tab is not in _tabs, so it stays.
            foreach (var tab in _tabs)
                _menuTabs.RemoveTab(tab.Name);

            _tabs.Clear();

            foreach (var state in states)
                CreateTab(state);

            UpdateTabsHighlight();
        }

        private void HandleClickMenuControlsTab(object sender, TabEventArgs args)
        {
            var id = args.Model.ID.Value;
            if (id == BackButtonTabId)
            {
                OnClickBack.Dispatch(this, GameEventArgs.Empty);
                return;
            }

            OnChangeStateRequest.Dispatch(this, new GameEventSimpleArg<string>(id));
        }

        private void CreateTab(LobbyMenuTab state)
        {
            // The state's string form becomes the tab id. Clicks report it back as the
            // OnChangeStateRequest argument, and UpdateTabsHighlight finds the tab by it.
            var tabIdString = state.ToString();

            var tab = _menuTabs.AddTab<GuiControllerDefaultTab, GUIModelTab>(tabIdString);
            // Registers an attention marker on the tab's view model, keyed by the same id.
            tab.ComponentContainer.ViewModel.AttentionMarker(tabIdString);
            tab.SetName(_localization.GetTranslate(state.LocalizationKey));

            _tabs.Add(state);
        }

        /// <summary>
        /// Asks TabHighlightHelper whether each state tab matches the current MenuTab and sets the
        /// result on that tab if it is a GuiControllerDefaultTab. It also records whether any tab
        /// matched.
        /// </summary>
        private void UpdateTabsHighlight()
        {
            var currentMenuTab = _highlightController.MenuTab.Value;

            var anyTabHighlighted = false;
            foreach (var tab in _tabs)
            {
                var isHighlighted = TabHighlightHelper.IsHighlighted(tab, currentMenuTab);
                (_menuTabs.GetTab(tab.ToString()) as GuiControllerDefaultTab)?.SetHighlighted(isHighlighted);
                anyTabHighlighted |= isHighlighted;
            }

            // Если содержимое текущего окна не входит в табы и есть кнопка назад, подсвечиваем её
            if (_backButton != null)
            {
                // Example: if MenuTab holds a value that no state tab matches, the back button is
                // highlighted. If MenuTab is empty, the back button is not highlighted, even
                // though no tab matched either.
                _backButton.ViewModel.ComponentContainer
                    .Get<ModelComponentBool>("isHighlighted").Value.Value = currentMenuTab.HasValue && !anyTabHighlighted;
            }
        }
    }
}
