/*
 * Shows a popup once when the player's subscription has lapsed. It compares the subscription id
 * saved in user prefs with the id of the current subscription. TryShowSubscriptionExpiredDialog
 * decides whether to show the popup, and CreateDialog builds it and wires its buttons through the
 * injected SubscribeAggregator. CloseDialog closes the popup and drops those listeners, and
 * Dispose runs the same cleanup.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Meta.Model.Subscriptions;
using System;
using Zenject;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Client.Subscriptions
{
	public sealed class ExpiredSubscriptionController : IDisposable
	{
		public void TryShowSubscriptionExpiredDialog()
		{
			// Resolves the active subscription's tier to its config description id. With no active
			// subscription, or no description for that tier, the id is empty.
			string currentSubId = _playerManager.GetActiveSubscription()
				.FlatMap(subscription => _playerManager.Config().Subscriptions.FindByTier(subscription.Tier))
				.Map(subscription => subscription.Id)
				.GetOrElse(string.Empty);
			string lastSubId = _userPrefs.GetString(LastSubscriptionIdKey, null);
			
			bool hadIdenticalPreviousSubscription =
				lastSubId.Equals(currentSubId, StringComparison.OrdinalIgnoreCase);

			// The saved id is rewritten on each change, so the popup shows only once per expiry.
			// For example, with "A" saved and no subscription now, the saved value becomes empty
			// and the popup shows; on the next call, empty equals empty and the method stops here.
			if (hadIdenticalPreviousSubscription)
			{
				return;
			}
			
			_userPrefs.SetString(
				LastSubscriptionIdKey,
				currentSubId
			);

			// A non-empty current id means a new or different subscription rather than an expiry,
			// so no popup is shown.
			if (!currentSubId.IsNullOrEmpty())
			{
				return;
			}

			string prevSubId = lastSubId;
			if (_playerManager.Config().Subscriptions.FindById(prevSubId).TryGet(out SubscriptionDescription previousSub))
			{
				CreateDialog(previousSub);
			}
			else
			{
				Log.Error($"Can't find last player subscription by id `{prevSubId}`");
			}
		}

		private void CreateDialog(SubscriptionDescription lastSubscription)
		{
			// This guard keeps a second call from opening another popup while one is already
			// shown.
			if (_dialog != null)
			{
				return;
			}
			
			_dialog = _guiManager.CreateDialog<GuiControllerSubscriptionExpiredPopUp>(GuiMap.SubscriptionExpiredPopUp);
			_dialog.SetSubscription(lastSubscription);
			_dialog.SetHasRebuildHangarButton(_playerManager.HasRentedItemsInDropTeams(null));
			_subscribeAggregator.ListenEvent(_dialog.OnBackClick, CloseDialog);
			_subscribeAggregator.ListenEvent(_dialog.OnRebuildHangarClick, ChangeState<HangarRebuildState>);
			_subscribeAggregator.ListenEvent(_dialog.OnBuySubscriptionClick, () => {
				CloseDialog();
				_lobbyFsm.ToState<SubscriptionsShopState, ShopOpenerInfo>(ShopOpenerInfo.ExpiredSubscriptionPopUp);
			});
		}

		private void ChangeState<TState>() where TState : IState
		{
			CloseDialog();
			_lobbyFsm.ToState<TState>();
		}

		private void CloseDialog()
		{
			_dialog?.Close();
			_dialog = null;
			// Unsubscribe is called so that the listeners added in CreateDialog do not outlive the
			// popup they belong to.
			_subscribeAggregator.Unsubscribe();
		}

		public void Dispose()
		{
			CloseDialog();
		}
		
		private static readonly ILog Log = LogManager.CreateLog<ExpiredSubscriptionController>();
		/// <summary>
		/// Prefs key that holds the last seen subscription id. It is empty once no subscription is
		/// active.
		/// </summary>
		private const string LastSubscriptionIdKey = "LastSubscriptionId";
		[Inject] private readonly IPlayerManagerHighLevel _playerManager;
		[Inject] private readonly SubscribeAggregator _subscribeAggregator;
		[Inject] private readonly IGuiManager _guiManager;
		[Inject] private readonly LobbyFsm _lobbyFsm;
		[Inject] private readonly UserPrefs _userPrefs;
		private GuiControllerSubscriptionExpiredPopUp _dialog;
	}
}
