/*
 * Shows a confirmation dialog for buying back a rented item, passed as an Either with a character
 * on the left or a weapon on the right. ShowPurchaseConfirmation reads the item's price
 * requirement and opens the dialog. It sends the buy button to a purchase command when the wallet
 * can cover the price, and to the currency shop otherwise. The buy-subscription button leads to
 * the subscriptions shop. The purchase runs as a coroutine that executes the buy command, invokes
 * the caller's callback and closes the dialog. CloseDialog is the shared teardown used by back,
 * state changes, completion and Dispose.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class RentedItemPurchaseController : IDisposable
    {
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager = null;

        [Inject]
        private readonly IProcessAggregator _processAggregator = null;

        [Inject]
        private readonly IGuiManager _guiManager = null;

        [Inject]
        private readonly LobbyFsm _lobbyFsm = null;

        private static readonly ILog Log = LogManager.CreateLog<RentedItemPurchaseController>();

        /// <summary>
        /// Non-null while a dialog is open. ShowPurchaseConfirmation returns early in that case, so
        /// only one dialog exists at a time.
        /// </summary>
        private GuiControllerBuyRentedItemConfirmationPopUp _dialog;
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        /// <summary>
        /// Set while the purchase coroutine runs, so that repeated buy clicks execute only one
        /// command.
        /// </summary>
        private ICoroutineProcessor _buyProcess;
        private Action _onPurchaseCompleted;
        private Either<Character, Weapon> _item;

        public void ShowPurchaseConfirmation(Either<Character, Weapon> item, Action onPurchaseCompleted)
        {
            if (_dialog != null)
            {
                return;
            }

            // Both values are stored for the purchase coroutine, which builds its command from
            // _item and then invokes the callback.
            _onPurchaseCompleted = onPurchaseCompleted;
            _item = item;

            // If the item has no price requirement, no dialog opens and only an error is logged.
            if (!GetPrice(item).TryGet(out var price))
            {
                Log.Error($"Can't find price for item `{item}`");
                return;
            }

            _dialog = _guiManager.CreateDialog<GuiControllerBuyRentedItemConfirmationPopUp>(GuiMap.BuyRentedItemConfirmationPopUp);

            // The dialog is filled from whichever side the Either holds: character on the left,
            // weapon on the right.
            if (item.TryGetLeft(out var character))
            {
                _dialog.InitCharacter(character);
            }
            else if (item.TryGetRight(out var weapon))
            {
                _dialog.InitWeapon(weapon);
            }
            
            // Affordability is checked once, when the dialog opens, and it decides which handler
            // the buy button gets. It is not checked again while the dialog stays open.
            var canWithdraw = _playerManager.Wallet.CanWithdraw(price);

            _dialog.SetPrice(price, canWithdraw);
            _dialog.SetHasSubscription(_playerManager.HasActiveSubscription());

            _subscribeAggregator.ListenEvent(_dialog.OnBuySubscriptionClick,
                () => { ToState<SubscriptionsShopState>(ShopOpenerInfo.ItemBuyBackPopUp); });

            if (canWithdraw)
            {
                _subscribeAggregator
                    .ListenEvent(_dialog.OnBuyItemClick, BuyRentedCharacter);
            }
            else
            {
                _subscribeAggregator.ListenEvent(_dialog.OnBuyItemClick,
                    () => { ToState<CurrencyShopState>(ShopOpenerInfo.ItemBuyBackPopUp); });
            }

            _subscribeAggregator.ListenEvent(_dialog.OnBackClick, CloseDialog);
        }

        private void BuyRentedCharacter(object sender, GameEventArgs args)
        {
            if (_buyProcess != null)
            {
                return;
            }

            _buyProcess = _processAggregator.RegisterIEnumerateProcessor(BuyRentedCharacterProcess());
        }

        private IEnumerator BuyRentedCharacterProcess()
        {
            // The command is built from the item stored when the dialog was opened.
            var command = CreateCommand(_item);

            yield return _playerManager
                .ExecuteCommand(command)
                .WaitWithCoroutine();

            // _buyProcess is cleared before the callback runs, and the callback may be null.
            _buyProcess = null;
            _onPurchaseCompleted?.Invoke();

            CloseDialog();
        }

        private void CloseDialog()
        {
            // Also works with no dialog open, for example from Dispose. Besides closing, it
            // removes all dialog listeners and drops the callback, so the next dialog starts with
            // a fresh set.
            _dialog?.Close();
            _dialog = null;
            
            _subscribeAggregator.Unsubscribe();
            _onPurchaseCompleted = null;
        }

        private void ToState<TState>(ShopOpenerInfo info) where TState : BaseShopState
        {
            // The dialog and its listeners are torn down before the lobby FSM moves to the shop
            // state.
            CloseDialog();
            _lobbyFsm.ToState<TState, ShopOpenerInfo>(info);
        }

        public void Dispose() => CloseDialog();

        /// <summary>
        /// Takes the first PriceRequirement among the item's description requirements. For example,
        /// requirements [other, price A, price B] give A, and no price requirement gives an empty
        /// Maybe.
        /// </summary>
        private static Maybe<Price> GetPrice(Either<Character, Weapon> item)
        {
            var requirement = (item.TryGetLeft(out var character)
                    ? character.Description.Requirements
                    : item.GetRight().Description.Requirements)
                .Entries
                .FirstOrNone(requirement => requirement is PriceRequirement);

            return requirement
                .Map(requirement1 => ((PriceRequirement)requirement1).Value);
        }

        /// <summary>
        /// Mirrors GetPrice: a left value builds the character command, and otherwise the right
        /// side is read as the weapon.
        /// </summary>
        private static BuyRentedItemCommand CreateCommand(Either<Character, Weapon> item)
        {
            if (item.TryGetLeft(out var character))
            {
                return BuyRentedItemCommand.Create(character);
            }

            return BuyRentedItemCommand.Create(item.GetRight());
        }
    }
}
