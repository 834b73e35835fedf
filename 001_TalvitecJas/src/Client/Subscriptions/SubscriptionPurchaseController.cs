/*
 * Runs at most one subscription purchase at a time as a coroutine on the process aggregator. The
 * coroutine starts the store purchase, waits for the player state to change, refreshes offers and
 * shows the reward screens for the SKU, then invokes the completion callback. StopPurchaseProcess
 * abandons a purchase without invoking the callback.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI.RewardPopUps;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine.Purchasing;
using Zenject;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class SubscriptionPurchaseController : IDisposable
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly OffersController _offersController;
        [Inject] private readonly IRewardScreensQueue _rewardScreensQueue;

        private ICoroutineProcessor _purchaseProcess;
        private Action _onPurchaseCompleted;

        public void InitiateSubscriptionPurchase(string sku, Action onPurchaseCompleted)
        {
            // While a purchase is running, further requests are ignored, and their callbacks are
            // dropped.
            if (_purchaseProcess != null)
            {
                return;
            }

            _purchaseProcess = _processAggregator.RegisterIEnumerateProcessor(BuySubscriptionProcess(sku));
            _onPurchaseCompleted = onPurchaseCompleted;
        }

        public void StopPurchaseProcess()
        {
            // Clearing the field lets a new purchase start; the callback is dropped, so an
            // abandoned purchase never reports completion.
            _purchaseProcess = null;
            _processAggregator.UnInit();

            _onPurchaseCompleted = null;
        }

        private IEnumerator BuySubscriptionProcess(string sku)
        {
            bool isPurchaseCompleted;

            // Local handler that captures the flag. Any player-state change ends the wait, not
            // only one caused by this SKU.
            void OnPlayerStateChanged(object sender, GameEventArgs args)
            {
                isPurchaseCompleted = true;
            }

            _playerManager.OnPlayerStateChanged.AddSubscription(OnPlayerStateChanged);

            CodelessIAPStoreListener.Instance.InitiatePurchase(sku);
            isPurchaseCompleted = false;

            // Polls once per frame with no timeout, so the coroutine waits until the player state
            // changes or the process is stopped.
            while (!isPurchaseCompleted)
            {
                yield return null;
            }

            _playerManager.OnPlayerStateChanged.RemoveSubscription(OnPlayerStateChanged);

            // Offers are refreshed after the purchase, before rewards are shown.
            _offersController.UpdateOffers();

            // Reward screens appear only when the SKU is found in the subscriptions shop config;
            // otherwise the coroutine goes straight to completion.
            if (_playerManager.Config().SubscriptionsShop.FindBySku(sku).TryGet(out var entry))
            {
                var rewards = FakePremiumRewardsContainers.Create(entry);
                var screenOptions = RewardScreenViewOptions.Default;
                screenOptions.headerLocalizationKey = Maybe<string>.Some("rewards_screen_received_title");
                _rewardScreensQueue.ShowRewards((RewardsCollection)rewards, screenOptions);
                // Completion waits until the player has gone through every queued reward screen.
                yield return _rewardScreensQueue.WaitForScreensFinish();
            }

            // The field is cleared before the callback runs, so the callback may start another
            // purchase.
            _purchaseProcess = null;
            _onPurchaseCompleted?.Invoke();
        }

        public void Dispose()
        {
            StopPurchaseProcess();
        }
    }
}
