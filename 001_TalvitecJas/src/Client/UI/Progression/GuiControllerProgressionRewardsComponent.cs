/*
 * Builds and drives the horizontal strip of progression reward tiles for one tab. Sync clears the
 * existing tiles and creates one GuiControllerProgressionRewardItem per description entry,
 * skipping index 0. It binds each tile's container into the "items" dictionary keyed by level
 * text, then selects the next level to reach. Every selection, whether from Sync or from a tile
 * click, goes through SelectReward, which moves the highlight and raises OnSelectItem with the
 * level. The dictionary and the list hold the same tiles: the dictionary serves lookups by level,
 * and the list keeps creation order for the one-step scroll methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Rewards;
using Zenject;
using Faction = Talvitec.Jas.Meta.Model.Faction;

namespace Talvitec.Jas.Client.UI.Progression
{
	public class GuiControllerProgressionRewardsComponent :
		GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
	{
		/// <summary>
		/// Tiles keyed by level.ToString(); Add throws if the same level appears twice within one
		/// Sync.
		/// </summary>
		private readonly Dictionary<string, GuiControllerProgressionRewardItem> _controllersRewardItems =
			new Dictionary<string, GuiControllerProgressionRewardItem>();

		/// <summary>
		/// The same tiles in creation order, which follows description entry order; the scroll
		/// methods walk this list by index.
		/// </summary>
		private readonly List<GuiControllerProgressionRewardItem>
			_controllersRewardItemsList = new List<GuiControllerProgressionRewardItem>();

		[Inject]
		private readonly ILocalizationManager _localizationManager;

		private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
		/// <summary>
		/// The highlighted tile, un-highlighted and replaced by each SelectReward call.
		/// </summary>
		private GuiControllerProgressionRewardItem _currentSelectedItem;
		private IProgressionViewDescription _progressionViewDescription;
		private ModelComponentDictionaryComponentsContainer _rewardItems;
		private ModelComponentTransform _scrollerLeft;
		private ModelComponentTransform _scrollerRight;
		private ModelComponentTransform _viewPortScroller;

		public GameEvent<GameEventSimpleArg<int>> OnSelectItem { get; } =
			new GameEvent<GameEventSimpleArg<int>>();

		/// <summary>
		/// Maps a tab id to the widget resource path passed to each tile; a tab missing here makes
		/// CreateRewardItem throw KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<string, string> TabRewardItemMap = new Dictionary<string, string>
		{
			{
				"account",
				"UI/Progression/RewardWidgetMobile_Account"
			},
			{
				ProgressionConstants.Tabs.Bastion,
				"UI/Progression/RewardWidgetMobile_Bastion"
			},
			{
				ProgressionConstants.Tabs.Hermit,
				"UI/Progression/RewardWidgetMobile_Hermit"
			},
			{
				ProgressionConstants.Tabs.Empyreal,
				"UI/Progression/RewardWidgetMobile_Empyreal"
			}
		};

		protected override void CustomInit()
		{
			base.CustomInit();

			// Both scroller targets are built with TypeDispatchEventMode.Always, unlike
			// viewPortScroller. ScrollLeftOne and ScrollRightOne can assign the same clamped tile
			// again at either end of the strip.
			_scrollerLeft =
				Model.ComponentContainer.Value.RegistryComponent<ModelComponentTransform>("scrollerLeft",
					new ModelComponentTransform(
						new NotifierProperty<UnityEngine.Transform>(TypeDispatchEventMode.Always)));

			_scrollerRight =
				Model.ComponentContainer.Value.RegistryComponent<ModelComponentTransform>("scrollerRight",
					new ModelComponentTransform(
						new NotifierProperty<UnityEngine.Transform>(TypeDispatchEventMode.Always)));

			_viewPortScroller =
				Model.ComponentContainer.Value.RegistryComponent<ModelComponentTransform>("viewPortScroller",
					new ModelComponentTransform());

			_rewardItems =
				Model.ComponentContainer.Value
					.RegistryComponent<ModelComponentDictionaryComponentsContainer>("items",
						new ModelComponentDictionaryComponentsContainer());

			// One view description asset is loaded here and shared by every tile on every tab.
			var progressionCfgHandle =
				ResourcesAggregator
					.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config",
						"lobbyResourcesContext");
			_progressionViewDescription = progressionCfgHandle.Value;
		}

		/// <summary>
		/// Clears the bound item containers, then detaches each tile's click handler before
		/// removing it, so a removed tile can no longer reach SelectReward.
		/// </summary>
		private void RemoveAllRewards()
		{
			_rewardItems.Model.Clear();
			foreach (var rewardItem in _controllersRewardItems)
			{
				_subscribeAggregator.UnsubscribeEvent<GameEventSimpleArg<GuiControllerProgressionRewardItem>>
					(rewardItem.Value.OnClick, HandleClickRewardItem);
				RemoveInnerController(rewardItem.Value);
			}

			_controllersRewardItems.Clear();
			_controllersRewardItemsList.Clear();
		}

		protected override void CustomUninit()
		{
			base.CustomUninit();
			_subscribeAggregator.Unsubscribe();
		}

		public void ScrollLeftOne()
		{
			// Finds the leftmost tile that overlaps the viewport and targets the tile before it.
			// For example, with 10 tiles and tiles 3 to 6 visible, scrollerLeft gets tile 2; if
			// tile 0 is visible, the clamp keeps the target at 0. If no tile overlaps, nothing is
			// assigned.
			var viewPortRect = (UnityEngine.RectTransform) _viewPortScroller.Target.Value;

			for (var i = 0; i < _controllersRewardItemsList.Count; i++)
			{
				var item = (UnityEngine.RectTransform) _controllersRewardItemsList[i].Transform;
				if (!RectTransformUtils.Overlap(viewPortRect, item))
				{
					continue;
				}

				var scrollToItemIndex =
					UnityEngine.Mathf.Clamp(i - 1, 0, _controllersRewardItemsList.Count - 1);
				var scrollToItem = _controllersRewardItemsList[scrollToItemIndex];
				_scrollerLeft.Target.Value = scrollToItem.Transform;
				return;
			}
		}

		public void ScrollRightOne()
		{
			// Mirror of ScrollLeftOne: it scans from the right for the last visible tile and
			// targets the next one, clamped to the last index. With tiles 3 to 6 visible out of
			// 10, scrollerRight gets tile 7.
			var viewPortRect = (UnityEngine.RectTransform) _viewPortScroller.Target.Value;

			for (var i = _controllersRewardItemsList.Count - 1; i >= 0; i--)
			{
				var item = (UnityEngine.RectTransform) _controllersRewardItemsList[i].Transform;
				if (!RectTransformUtils.Overlap(viewPortRect, item))
				{
					continue;
				}

				var scrollToItemIndex =
					UnityEngine.Mathf.Clamp(i + 1, 0, _controllersRewardItemsList.Count - 1);
				var scrollToItem = _controllersRewardItemsList[scrollToItemIndex];
				_scrollerRight.Target.Value = scrollToItem.Transform;
				return;
			}
		}

		/// <summary>
		/// Rebuilds the strip for the given tab and then selects a tile, which raises OnSelectItem.
		/// </summary>
		public void Sync(string tab, JasPlayer playerModel)
		{
			RemoveAllRewards();

			if (tab == "account")
			{
				// The loop starts at 1, so the entry at index 0 gets no tile. A tile counts as
				// received when the progression level is at or above the entry's level: at level
				// 5, the entry for 5 is received and the entry for 6 is not.
				for (var level = 1; level < playerModel.AccountProgression.Description.Entries.Count; level++)
				{
					var rewardEntry = playerModel.AccountProgression.Description.Entries[level];
					var received = playerModel.AccountProgression.Level >= rewardEntry.Level;

					CreateRewardItem(tab, rewardEntry.Level, rewardEntry.Rewards, received);
				}

				// Selects the level after the current one if the description has an entry for it,
				// otherwise the current level. At level 5 with an entry for 6, tile 6 is selected;
				// at the top level with no entry above it, the current level is selected.
				var nextLevel = playerModel.AccountProgression.Level + 1;
				var nextLevelEntry =
					playerModel.AccountProgression.Description.Entries.FirstOrDefault(x => x.Level == nextLevel);

				var nextLevelForSelect = nextLevelEntry is null
					? playerModel.AccountProgression.Level
					: nextLevel;

				SelectReward(nextLevelForSelect);
			}
			else
			{
				// Any tab other than "account" is read as a faction id, and that faction's
				// progression is used with the same received and selection rules.
				var faction = Faction.ValueOf(tab);
				var progression = playerModel.AccountProgression.Factions[faction];

				for (var level = 1; level < progression.Description.Entries.Count; level++)
				{
					var rewardEntry = progression.Description.Entries[level];
					var received = progression.Level >= rewardEntry.Level;

					CreateRewardItem(tab, rewardEntry.Level, rewardEntry.Rewards, received);
				}

				var nextLevel = progression.Level + 1;
				var nextLevelEntry =
					progression.Description.Entries
						.FirstOrDefault(x => x.Level == nextLevel);

				var nextLevelForSelect = nextLevelEntry is null
					? progression.Level
					: nextLevel;

				SelectReward(nextLevelForSelect);
			}
		}

		/// <summary>
		/// The level must have a tile from the current Sync; otherwise the dictionary indexer
		/// throws KeyNotFoundException.
		/// </summary>
		private void SelectReward(int level)
		{
			if (_currentSelectedItem != null)
			{
				_currentSelectedItem.ChangeSelect(false);
				_currentSelectedItem = null;
			}

			var levelKey = level.ToString();

			_currentSelectedItem = _controllersRewardItems[levelKey];
			_currentSelectedItem.ChangeSelect(true);

			// Dispatches even when the same tile is selected again.
			OnSelectItem.Dispatch(this, new GameEventSimpleArg<int>(level));
		}

		/// <summary>
		/// Creates a tile, fills it with the entry's main reward, and subscribes to its click. It
		/// then records the tile in both collections and in the bound items container under the
		/// same level key.
		/// </summary>
		private void CreateRewardItem(string tab, int level, RewardsContainer rewardsContainer, bool received)
		{
			var levelKey = level.ToString();

			var tabRewardItemResource = TabRewardItemMap[tab];
			var controller =
				RegistryInnerController<GuiControllerProgressionRewardItem>(
					new GuiControllerProgressionRewardItem(_progressionViewDescription, tabRewardItemResource));

			controller.Setup(level, rewardsContainer, GetMainRewardThing(rewardsContainer), received);
			_subscribeAggregator.ListenEvent(controller.OnClick, HandleClickRewardItem);
			_controllersRewardItems.Add(levelKey, controller);
			_controllersRewardItemsList.Add(controller);
			_rewardItems.Model.Add(levelKey, controller.Model.ComponentContainer.Value);
		}

		private void HandleClickRewardItem(object sender, GameEventSimpleArg<GuiControllerProgressionRewardItem> args)
		{
			SelectReward(args.Value.Level);
		}

		/// <summary>
		/// The main reward is the first entry of the first group. An empty group list, or an empty
		/// first group, throws an exception that names the container id.
		/// </summary>
		private IRewardThing GetMainRewardThing(RewardsContainer rewardsContainer)
		{
			if (rewardsContainer.Groups.Count == 0)
			{
				throw new Exception($"{this}. RewardContainer: {rewardsContainer.Id}, groups = 0");
			}

			var rewardGroup = rewardsContainer.Groups[0];

			if (rewardGroup.Entries.Count == 0)
			{
				throw new Exception($"{this}. RewardContainer: {rewardsContainer.Id}, entries = 0");
			}

			return rewardGroup.Entries[0].Thing;
		}
	}
}
