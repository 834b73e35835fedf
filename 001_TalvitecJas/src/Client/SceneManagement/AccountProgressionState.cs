/*
 * Shows the account progression screen while this state is active. On entry, the screen is built,
 * filled from the player's state and wired so its back button leads to the main screen. The
 * default currency bar is also shown, and its add-currency button opens the currency shop. While
 * the state is active, the back button's highlight follows the content highlight controller's menu
 * tab. On exit, the screen and the currency bar are closed and every listener added through the
 * aggregator is dropped.
 */
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class AccountProgressionState : BaseStateWithAnalytics
  {
    [Inject] private readonly IGuiManager _guiManager;
    [Inject] private readonly IPlayerManagerHighLevel _playerManager;
    [Inject] private readonly IContentHighlightController _contentHighlightController;
    [Inject] private readonly ICurrenciesViewService _currenciesViewService;
    private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

    private GuiControllerProgressionScreen _progressionScreen;

    public AccountProgressionState(IAnalyticsClient analyticsClient) : base(analyticsClient)
    {
    }

    protected override void CustomEnter()
    {
      base.CustomEnter();
      CreateScreen();
      // This listener is added after CreateScreen because UpdateBackButtonHighlight reads
      // _progressionScreen, which would still be null before the screen exists.
      _subscribeAggregator.ListenEvent(_contentHighlightController.MenuTab.OnValueChanged, UpdateBackButtonHighlight);
      _currenciesViewService.ShowDefaultCurrency(true);
      _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesViewService.OnAddCurrenciesClicked,
        () => ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton));
    }

    private void CreateScreen()
    {
      _progressionScreen = _guiManager.CreateScreen<GuiControllerProgressionScreen>(
        GuiMap.AccountProgressionScreenMobile);
      _subscribeAggregator.ListenEvent<GameEventArgs>(_progressionScreen.NavigationWidget.OnClickBack, HandleClickBack);
      _progressionScreen.UpdateState(_playerManager.PlayerState);
      // Sets the highlight once at creation, since the tab listener fires only on later changes.
      UpdateBackButtonHighlight();
    }

    private void HandleClickBack(object sender, GameEventArgs args)
    {
      ChangeState<MainScreenState>();
    }

    private void CloseScreen()
    {
      // The null check lets CloseScreen run when no screen was created or it was already closed.
      if (_progressionScreen != null)
      {
        _progressionScreen.Close();
        _progressionScreen = null;
      }
    }

    protected override void CustomExit()
    {
      base.CustomExit();
      CloseScreen();
      _subscribeAggregator.Unsubscribe();
      _currenciesViewService.Close();
    }

    private void UpdateBackButtonHighlight()
    {
      var activeTab = _contentHighlightController.MenuTab.Value;
      // If no tab is highlighted, or the highlighted tab is AccountProgression, nothing is shown.
      // If another tab, such as Armory, is highlighted, the back button lights up to point the
      // player back out.
      var showHighlight = activeTab.HasValue && !activeTab.Is(LobbyMenuTab.AccountProgression);
      _progressionScreen.NavigationWidget.SetBackButtonHighlight(showHighlight);
    }
  }
}
