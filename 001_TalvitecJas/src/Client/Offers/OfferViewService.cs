/*
 * Opens the subscriptions shop dialog, either for the player's active offer or for the non-offer
 * entries of one subscription tier, and tears it down again. Both paths go through ShowDialog,
 * which creates the dialog and subscribes to its back, buy and add-currency events. Closing always
 * goes through CloseOffersScreen, which closes the dialog, drops those subscriptions, stops any
 * purchase and runs the stored close callback. While _dialog is non-null, no second dialog is
 * created.
 */
namespace Talvitec.Jas.Client.Offers;

using System;
using System.Collections.Generic;
using System.Linq;
using Core.Aggregators;
using Core.EventsSystem;
using Core.EventsSystem.Args;
using Core.GUI.System;
using Talvitec.Meta.Engine.Core.Commons;
using Meta;
using Models;
using SceneManagement;
using SceneManagement.States;
using Subscriptions;
using UI;
using UI.LobbyMainScreen;
using Zenject;

public static class OffersShowInfo
{
    /// <summary>
    /// Static, so the last shown offer id is remembered across service instances.
    /// </summary>
    public static string LastShownOffer = string.Empty;
}

public sealed class OffersViewService : IDisposable
{
    [Inject] private readonly IPlayerManagerHighLevel _playerManager;
    [Inject] private readonly OffersController _offersController;
    [Inject] private readonly SubscriptionPurchaseController _purchaseController;
    [Inject] private readonly IGuiManager _guiManager;
    [Inject] private readonly SubscribeAggregator _subscribeAggregator;
    [Inject] private readonly IProcessAggregator _processAggregator;
    [Inject] private readonly ICurrenciesViewService _currenciesViewService;

    /// <summary>
    /// Non-null exactly while a dialog created by ShowDialog is open.
    /// </summary>
    private GuiControllerSubscriptionsShopScreen _dialog;
    /// <summary>
    /// Set only by ShowSubscriptionsShopPopUp and cleared after it runs once in CloseOffersScreen.
    /// </summary>
    private Action _onClose;

    public GameEvent<GameEventArgs> OnCloseOfferScreen { get; } = new();

    public bool TryShowOfferScreen()
    {
        if (_playerManager.IsSubscriptionShopDisabled()) return false;
        // An already open dialog counts as shown, whatever it contains.
        if (_dialog != null) return true;
        if (!_offersController.ActiveOffer.TryGet(out var offer)) return false;
        // An offer whose id matches the last one shown is not pushed again.
        if (OffersShowInfo.LastShownOffer.Equals(offer.Id)) return false;

        var entry = _playerManager.Config().SubscriptionsShop.FindBySku(offer.Description.sku);
        if (!entry.TryGet(out var shopEntry)) return false;

        // Recorded before the dialog opens, so a failure later still marks this offer as shown.
        OffersShowInfo.LastShownOffer = offer.Id;
        ShowDialog(new[] { shopEntry }, Maybe.Some(offer));

        return true;
    }

    public void ShowSubscriptionsShopPopUp(Jas.Meta.Model.Subscriptions.SubscriptionTier tier, Action onClose = null)
    {
        // When the shop is disabled an error dialog replaces the shop and its accept button runs
        // CloseOffersScreen.
        if (TryShowErrorDialogIfShopNotAvailable()) return;

        if (_dialog != null) return;

        var entries = SubscriptionsShopExtensions
            .GetNonOffersEntries(_playerManager.Config().SubscriptionsShop)
            .Where(entry => entry.Subscription.Tier == tier);

        ShowDialog(entries, Maybe<PlayerActiveOffer>.None);
        // Stored after ShowDialog, so it only fires for a dialog this call opened.
        _onClose = onClose;
    }

    private bool TryShowErrorDialogIfShopNotAvailable()
    {
        if (!_playerManager.IsSubscriptionShopDisabled()) return false;

        var routine = _guiManager.ShowErrorDialog(
            "error_dialog_title",
            "error_dialog_description",
            "error_dialog_accept",
            CloseOffersScreen);
        _processAggregator.RegisterIEnumerateProcessor(routine);
        return true;
    }

    private void ShowDialog(IEnumerable<Jas.Meta.Model.Subscriptions.SubscriptionsShop.Entry> entries, Maybe<PlayerActiveOffer> mayBeOffer)
    {
        _dialog = GuiManagerCompanion.CreateDialog<GuiControllerSubscriptionsShopScreen>(_guiManager, GuiMap.OffersPopUp);

        _dialog.AddCards(entries);
        if (mayBeOffer.TryGet(out var offer))
        {
            _dialog.EnableOfferAnalytics(offer);
        }

        // These subscriptions live until CloseOffersScreen calls Unsubscribe on the aggregator.
        _subscribeAggregator.ListenEvent(_dialog.OnBackClick, CloseOffersScreen);
        _subscribeAggregator.ListenEvent(_dialog.OnBuyClick, OnBuyOfferClicked);
        _subscribeAggregator.ListenEvent(_currenciesViewService.OnAddCurrenciesClicked, HandleCurrenciesClicked);
    }

    private void HandleCurrenciesClicked(object sender, GameEventArgs args)
    {
        // The source is set before closing so the dialog still exists when it records which button
        // caused the close.
        _dialog.SetLastClickButton(ShopOpenerInfo.AddCurrencyButton.Source);
        CloseOffersScreen();
    }

    private void OnBuyOfferClicked(object sender, GameEventSimpleArg<string> args)
    {
        // The value is passed on as the subscription to purchase; the dialog is closed once the
        // purchase process calls back.
        _purchaseController.InitiateSubscriptionPurchase(args.Value, CloseOffersScreen);
    }

    public void CloseOffersScreen()
    {
        // The event fires only if a dialog was open, but the cleanup below runs on every call.
        if (_dialog != null)
        {
            _dialog.Close();
            _dialog = null;
            OnCloseOfferScreen.Dispatch(this, GameEventArgs.Empty);
        }

        _subscribeAggregator.Unsubscribe();
        _purchaseController.StopPurchaseProcess();
        _onClose?.Invoke();
        _onClose = null;

        _processAggregator.UnInit();
    }

    public void Dispose()
    {
        CloseOffersScreen();
    }
}
