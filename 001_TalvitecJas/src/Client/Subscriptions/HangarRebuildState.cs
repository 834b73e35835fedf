/*
 * Application state for the hangar rebuild screen, which lists drop-team characters that carry
 * rented content. On enter it creates the screen and walks every slot of every drop team. Each
 * equipped character that is rented, or has rented equipped weapons, is added to the screen. It
 * then wires the screen and currency-bar buttons to state changes or to a removal process. That
 * process has the player manager remove all rented items while a throbber shows, then goes to the
 * main screen. On exit it closes the screen and currency view, drops all listeners, stops any
 * subscription purchase and uninitialises the process aggregator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.Extensions;
using Zenject;
using Weapon = Talvitec.Jas.Meta.Model.Weapons.Weapon;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class HangarRebuildState : BaseApplicationState
    {
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager = null;

        [Inject]
        private readonly SubscribeAggregator _subscribeAggregator = null;

        [Inject]
        private readonly ICurrenciesViewService _currenciesViewService = null;

        [Inject]
        private readonly IProcessAggregator _processAggregator = null;

        [Inject]
        private readonly SubscriptionPurchaseController _purchaseController = null;
        
        private GuiControllerHangarRebuildScreen _screen;
        /// <summary>
        /// Non-null while the removal coroutine runs, so that repeated remove clicks start only one
        /// removal.
        /// </summary>
        private ICoroutineProcessor _removeLockedContentProcess;
        
        public HangarRebuildState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();

            _screen = GuiManager.CreateScreen<GuiControllerHangarRebuildScreen>(GuiMap.HangarRebuildScreen);
            
            var rentedCharactersWithWeapons = new List<Weapon>();
            var characters = _playerManager.PlayerState.DropTeams.All
                .SelectMany(dropteam => dropteam.Slots);
            foreach (var playerDropTeamSlot in characters)
            {
                // Slots with no equipment are skipped, and each equipped slot is checked on its
                // own.
                if (playerDropTeamSlot.TryGetEquipment(out var characterId))
                {
                    var character = _playerManager.PlayerState.Characters.GetCharacter(characterId);
                    rentedCharactersWithWeapons.Clear();

                    // Only weapons currently equipped on this character are checked, and each
                    // rented one is collected.
                    foreach (var characterWeaponRef in character.GetEquippedWeapons())
                    {
                        var weapon = _playerManager.PlayerState.Weapons.GetWeapon(characterWeaponRef.WeaponId);

                        if (weapon.IsRented())
                        {
                           rentedCharactersWithWeapons.Add(weapon);
                        }
                    }

                    // A character is added if it is rented itself or has at least one rented
                    // weapon. For example, an owned character with one rented weapon is added with
                    // a one-item list, and an owned character with none is left out.
                    if (!rentedCharactersWithWeapons.IsEmpty() || character.IsRented())
                    {
                        _screen.AddCharacter(character, rentedCharactersWithWeapons);
                    }
                }
            }

            // The back, hangar and buy-subscription buttons only change state. The
            // buy-subscription button passes HangarRebuild as the opener, so the shop is told
            // where it was opened from.
            _subscribeAggregator
                .ListenEvent(_screen.OnBackClick, () => { ChangeState<MainScreenState>(); });
            _subscribeAggregator
                .ListenEvent(_screen.OnToHangarClick, () => { ChangeState<HangarState>(); });
            _subscribeAggregator.ListenEvent(_screen.OnBuySubscriptionClick,
                () => { ChangeState<SubscriptionsShopState, ShopOpenerInfo>(ShopOpenerInfo.HangarRebuild); });
            _subscribeAggregator
                .ListenEvent(_screen.OnRemoveLockedContentClick, HandleRemoveLockedContent);
            
            _currenciesViewService.ShowDefaultCurrency(true, false);
            // The currency bar's add button leads to the currency shop, tagged as opened from the
            // add-currency button.
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnAddCurrenciesClicked,
                () => { ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton); });
        }

        protected override void CustomExit()
        {
            base.CustomExit();

            _screen?.Close();
            // Removes every listener registered in CustomEnter through this aggregator.
            _subscribeAggregator.Unsubscribe();
            _currenciesViewService.Close();
            _purchaseController.StopPurchaseProcess();
            _processAggregator.UnInit();
        }

        private void HandleRemoveLockedContent(object sender, GameEventArgs args)
        {
            if (_removeLockedContentProcess != null)
            {
                return;
            }
            
            _removeLockedContentProcess = _processAggregator.RegisterIEnumerateProcessor(RemoveLockedContentProcess());
        }

        private IEnumerator RemoveLockedContentProcess()
        {
            // Waits, as a coroutine, for the player manager to finish removing all rented items,
            // with a throbber shown through GuiManager.
            yield return _playerManager
                .RemoveAllRentedItemsWithThrobber(GuiManager)
                .WaitWithCoroutine();

            // The guard is cleared before the state change, and the main screen is entered only
            // after the removal has finished.
            _removeLockedContentProcess = null;
            ChangeState<MainScreenState>();
        }
    }
}
