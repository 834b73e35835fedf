/*
 * Controls the quests screen. CustomInit builds the account widget, the back button, a menu tab
 * strip and a quest tab strip, and creates one GuiControllerQuestContentPart for each content
 * part. Clicks from the tabs, the back button and every part are re-raised as this screen's own
 * public events, and the daily and weekly parts also forward their timer expiry. Highlights come
 * from the injected content highlight controller. The screen listens to its value changes and
 * applies them once during init, so the view is right before the first change arrives.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Quests
{
    public sealed class GuiControllerQuestsScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
		private GUIControllerTabsContainer _menuTabs;
		private GUIControllerTabsContainer _tabs;
		private ModelComponentBool _backButtonHighlight;
		/// <summary>
		/// Filled in CustomInit and exposed read-only through Parts.
		/// </summary>
		private readonly Dictionary<QuestContentParts, GuiControllerQuestContentPart> _contentParts = new Dictionary<QuestContentParts, GuiControllerQuestContentPart>();
		[Inject] private readonly IMetaTutorialEventsAggregator _metaTutorialEventsAggregator;
		private FactionsViewDescription _factionColorSettings;
		private ModelComponentVector2AlwaysNotifiable _scrollPosition;

		public GameEvent<GameEventSimpleArg<QuestsNavigationTab>> OnNavigationTabClick { get; } = new GameEvent<GameEventSimpleArg<QuestsNavigationTab>>();
		public GameEvent<GameEventSimpleArg<QuestTab>> OnTabClick { get; } = new GameEvent<GameEventSimpleArg<QuestTab>>();
		public GameEvent<GameEventArgs> OnClickBack { get; } = new GameEvent<GameEventArgs>();
		public GameEvent<GameEventArgs> OnDailyQuestResetTimerFinished { get; } = new GameEvent<GameEventArgs>();
		public GameEvent<GameEventArgs> OnWeeklyQuestResetTimerFinished { get; } = new GameEvent<GameEventArgs>();
		public GameEvent<GameEventSimpleArg<PlayerQuest>> OnClaimRewardClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
		public GameEvent<GameEventSimpleArg<PlayerQuest>> OnRerollClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
		public GameEvent<GameEventSimpleArg<PlayerQuest>> OnGoToClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
		[Inject] private readonly IContentHighlightController _contentHighlight;

		protected override void CustomInit()
		{
			base.CustomInit();
			_factionColorSettings = _resourcesAggregator.GetAsset<FactionsViewDescription>("faction/factions_view_description", "lobbyResourcesContext").Value;
			// The back button, account widget and content parts are registered on this inner
			// container. Tab strips and scroll position sit directly on ViewModel.
			var innerControllerContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
			AccountOverviewWidget = innerControllerContainer.Registry<GuiControllerAccountOverviewWidget>("accountOverviewWidget");
			var backButton = innerControllerContainer.Registry<GuiComponentButton>("backButton");
			SubscribeAggregator.Redispatch(backButton.OnClick, OnClickBack);
			_backButtonHighlight = ViewModel.Bool("backButtonHighlight");
			var menuTabsContainer = ViewModel.Registry<ComponentModelTabsContainer>("menu");
			_menuTabs = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(new GUIModelTabsContainer(menuTabsContainer));
			SubscribeAggregator.ListenEvent<TabEventArgs>(_menuTabs.OnTabClick, HandleClickMenuTab);

			var tabsContainerModel = ViewModel.Registry<ComponentModelTabsContainer>("tabs");
			_tabs = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(new GUIModelTabsContainer(tabsContainerModel));
			SubscribeAggregator.ListenEvent<TabEventArgs>(_tabs.OnTabClick, HandleClickTab);

			_scrollPosition = ViewModel.Registry<ModelComponentVector2AlwaysNotifiable>("scrollPosition");

			// Cleared first because Dictionary.Add below throws on a duplicate key if init runs
			// again.
			_contentParts.Clear();
			foreach (var (contentPart, contentPartId) in PartsIds)
			{
				// Only the Daily and Weekly parts get a timer event. Every other part receives
				// null, so its countdown is not forwarded.
				var part = new GuiControllerQuestContentPart(contentPart switch
				{
					QuestContentParts.Daily => OnDailyQuestResetTimerFinished,
					QuestContentParts.Weekly => OnWeeklyQuestResetTimerFinished,
					_ => null
				});
				// The part is registered under its id followed by "Part", and the view must use
				// that name.
				var registeredPart = innerControllerContainer.RegistryComponent(contentPartId + "Part", part);
				_contentParts.Add(contentPart, registeredPart);
				SubscribeAggregator.Redispatch(part.OnClaimRewardClicked, OnClaimRewardClicked);
				SubscribeAggregator.Redispatch(part.OnRerollClicked, OnRerollClicked);
				SubscribeAggregator.Redispatch(part.OnGoToClicked, OnGoToClicked);
			}

			// Adds a menu tab for every navigation tab, with its name translated from the key
			// prefix plus the tab id. The Quests tab starts selected.
			QuestsNavigationTabHelper.All.ForEach(CreateMenuTab);
			_menuTabs.SelectTab(QuestsNavigationTabHelper.GetId(QuestsNavigationTab.Quests));

			// Tab highlights are refreshed when either the menu tab highlight or the quest tab
			// highlight changes, and once now.
			SubscribeAggregator.ListenEvent(_contentHighlight.MenuTab.OnValueChanged, UpdateTabsHighlight);
			SubscribeAggregator.ListenEvent(_contentHighlight.QuestTab.OnValueChanged, UpdateTabsHighlight);
			UpdateTabsHighlight();

			// A change to any of the three per-quest highlights refreshes every content part.
			SubscribeAggregator.ListenEvent(_contentHighlight.NewQuest.OnValueChanged, UpdateQuestsHighlights);
			SubscribeAggregator.ListenEvent(_contentHighlight.CompletedQuest.OnValueChanged, UpdateQuestsHighlights);
			SubscribeAggregator.ListenEvent(_contentHighlight.ClaimQuest.OnValueChanged, UpdateQuestsHighlights);
			UpdateQuestsHighlights();
		}

		/// <summary>
		/// Adds one tab per quest tab, keyed by its id, and refreshes the highlights so the new
		/// tabs get theirs at once.
		/// </summary>
		public void AddTabs(IEnumerable<QuestTab> tabs)
		{
			foreach (var tab in tabs)
			{
				_tabs.AddDefaultTab(tab.Id);
			}

			UpdateTabsHighlight();
		}

		/// <summary>
		/// Records the tab as CurrentTab, selects it in the strip, and sets the scroll position to
		/// Vector2.one.
		/// </summary>
		public void SelectTab(QuestTab tab)
		{
			CurrentTab = tab;
			_tabs.SelectTab(tab.Id);
			_scrollPosition.Value.Value = Vector2.one;
		}

		/// <summary>
		/// Comes from QuestContentPartsUtils.AllWithIds, which pairs each content part with the id
		/// used to register it.
		/// </summary>
		private static Dictionary<QuestContentParts, string> PartsIds => QuestContentPartsUtils.AllWithIds;

		public IReadOnlyDictionary<QuestContentParts, GuiControllerQuestContentPart> Parts => _contentParts;
		public QuestTab CurrentTab { get; private set; }
		public GuiControllerAccountOverviewWidget AccountOverviewWidget { get; private set; }

		private void UpdateQuestsHighlights()
		{
			foreach (var (type, controller) in _contentParts)
			{
				controller.UpdateQuestsHighlights();
			}
		}

		/// <summary>
		/// Turns the clicked menu tab's id back into a navigation tab before dispatching it.
		/// </summary>
		private void HandleClickMenuTab(object sender, TabEventArgs args)
		{
			var tabId = args.Model.ID.Value;
			OnNavigationTabClick.Dispatch(this, QuestsNavigationTabHelper.GetTabById(tabId));
		}

		/// <summary>
		/// Turns the clicked tab's id back into a QuestTab through QuestTab.GetById.
		/// </summary>
		private void HandleClickTab(object sender, TabEventArgs args)
		{
			var tabId = args.Model.ID.Value;
			OnTabClick.Dispatch(this, QuestTab.GetById(tabId));
		}

		private void CreateMenuTab(QuestsNavigationTab tabType)
		{
			var id = QuestsNavigationTabHelper.GetId(tabType);
			var tab = _menuTabs.AddDefaultTab(id);
			var localizationKey = "quests_screen_menu_tab_" + id;
			tab.SetName(localization.GetTranslate(localizationKey));
		}

		/// <summary>
		/// Goes through all known quest tabs but only touches those that AddTabs has created.
		/// Others are skipped through ExistTab.
		/// </summary>
		private void UpdateTabsHighlight()
		{
			foreach (var tab in QuestTab.All)
			{
				var tabId = tab.Id;
				if (_tabs.ExistTab(tabId))
				{
					_tabs.GetTab(tabId).SetHighlighted(_contentHighlight.QuestTab.Value.Is(tab));
				}
			}

			var menuTab = _contentHighlight.MenuTab.Value;
			// The back button is highlighted only when some menu tab is highlighted and it is not
			// the Quests tab. Nothing highlighted, or Quests itself, leaves it off.
			_backButtonHighlight.Value.Value = menuTab.HasValue && !menuTab.Is(LobbyMenuTab.Quests);
		}
    }
}
