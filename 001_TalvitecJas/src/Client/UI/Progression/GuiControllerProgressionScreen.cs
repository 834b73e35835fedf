/*
 * Runs the progression screen: a tab bar for the account and factions, the reward strip, a detail
 * panel, and left and right scroll buttons. All of them are registered into one inner component
 * container in CustomInit. UpdateState stores the player state and rebuilds the strip for the
 * selected tab, and each tab change rebuilds it again. Every rebuild selects a reward; the strip's
 * OnSelectItem then passes the chosen level to HandleSelectRewardWidget, which looks up that entry
 * and syncs the detail panel. Both handlers read the stored player state, so UpdateState has to
 * run before any tab change or selection.
 */
using Zenject;

namespace Talvitec.Jas.Client.UI.Progression
{
	using Talvitec.Jas.Client.Core.Components;
	using Talvitec.Jas.Client.Core.EventsSystem;
	using Talvitec.Jas.Client.Core.EventsSystem.Args;
	using Talvitec.Jas.Client.UI.GuiSystem;
	using Talvitec.Jas.Client.UI.Hangar;
	using Talvitec.Jas.Meta.Model;
	using Talvitec.Jas.Meta.Model.Progressions;
	using Talvitec.Jas.Meta.Model.Rewards;
	using System.Linq;

	public class GuiControllerProgressionScreen : GuiControllerShooterBase<ModelsComponentContainer>
	{
		private GuiControllerProgressionAccountFactionTabsComponent _accountFactionTabs;
		private GuiControllerProgressionDetailRewardsComponent _detailRewardComponent;
		/// <summary>
		/// Set by UpdateState and cleared on uninit; both event handlers read it.
		/// </summary>
		private JasPlayer _playerState;
		private GuiControllerProgressionRewardsComponent _rewardsWidget;

		public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }

		protected override void CustomInit()
		{
			base.CustomInit();

			var container = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(
				ViewModel);
			_accountFactionTabs =
				container.RegistryComponent<GuiControllerProgressionAccountFactionTabsComponent>(
					"accountFactionTabs", new GuiControllerProgressionAccountFactionTabsComponent());
			_rewardsWidget =
				container.RegistryComponent<GuiControllerProgressionRewardsComponent>("rewardsScrollWidget",
					new GuiControllerProgressionRewardsComponent());
			_detailRewardComponent =
				container.RegistryComponent<GuiControllerProgressionDetailRewardsComponent>(
					"detailRewardsWidget", new GuiControllerProgressionDetailRewardsComponent());

			SubscribeAggregator.ListenEvent<GameEventSimpleArg<int>>(_rewardsWidget.OnSelectItem,
				HandleSelectRewardWidget);
			SubscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_accountFactionTabs.OnChangeTab,
				HandleChangeTab);

			var leftScrollButton =
				container.RegistryComponent<GuiComponentButton>("leftArrowButton", new GuiComponentButton());
			var rightScrollButton =
				container.RegistryComponent<GuiComponentButton>("rightArrowButton", new GuiComponentButton());

			// The arrow buttons only delegate to the strip's one-step scroll methods.
			SubscribeAggregator.ListenEvent(leftScrollButton.OnClick, (_, _) => { _rewardsWidget.ScrollLeftOne(); });
			SubscribeAggregator.ListenEvent(rightScrollButton.OnClick, (_, _) => { _rewardsWidget.ScrollRightOne(); });

			NavigationWidget =
				container.RegistryComponent<GuiControllerHangarNavigationWidget>("navigation",
					new GuiControllerHangarNavigationWidget());
			NavigationWidget.SetScreenName("lobby_menu_control_account_progression");
		}

		private void HandleChangeTab(object sender, GameEventSimpleArg<string> args)
		{
			_rewardsWidget.Sync(args.Value, _playerState);
		}

		protected override void CustomUninit()
		{
			base.CustomUninit();
			_playerState = null;
		}

		private void HandleSelectRewardWidget(object sender, GameEventSimpleArg<int> args)
		{
			// The tab comes from the tab bar, because the event carries only the level.
			var tab = _accountFactionTabs.SelectedTabId;
			var selectedRewardLevel = args.Value;

			RewardsContainer rewards;
			int level;
			bool received;
			if (tab == "account")
			{
				// First throws if no entry has the selected level. The level comes from a tile the
				// strip built from these same entries.
				var account = _playerState.AccountProgression.Description.Entries
					.First(x => x.Level == selectedRewardLevel);

				rewards = account.Rewards;
				level = account.Level;

				// Uses the same received rule as the strip: the progression level is at or above
				// the entry's level.
				received = _playerState.AccountProgression.Level >= level;
			}
			else
			{
				// Faction tabs resolve their faction through ProgressionConstants.Tabs.GetFaction,
				// while the strip uses Faction.ValueOf on the same tab id.
				var faction = ProgressionConstants.Tabs.GetFaction(tab);
				var factionDesc = _playerState.AccountProgression.Factions[faction];
				var entry = factionDesc.Description.Entries
					.First(x => x.Level == selectedRewardLevel);

				rewards = entry.Rewards;
				level = entry.Level;
				received = factionDesc.Level >= level;
			}

			_detailRewardComponent.Sync(tab, rewards, level, received);
		}

		public void UpdateState(JasPlayer playerState)
		{
			// Stored before the strip sync, because the selection that sync makes reaches
			// HandleSelectRewardWidget, which reads _playerState.
			_playerState = playerState;

			// The strip is rebuilt for the currently selected tab before the tab bar itself syncs
			// with the new state.
			var tab = _accountFactionTabs.SelectedTabId;
			_rewardsWidget.Sync(tab, playerState);
			_accountFactionTabs.Sync(playerState);
		}
	}
}
