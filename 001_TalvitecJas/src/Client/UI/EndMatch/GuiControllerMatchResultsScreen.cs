/*
 * Builds the view model for the end-of-match results screen from match data pushed in by its
 * caller. CustomInit binds the view-model components, buttons and tabs once; the public setters
 * and AddPlayers/AddHighlightPlayers then fill in scores, result flags, the scoreboard and the
 * highlight cards. Tab selection is tracked through one "<id>_state" bool per created tab, plus a
 * shared result-info flag that only the highlights and scoreboard tabs turn on. Character view
 * assets loaded for highlight cards are cached per blueprint id and released in CustomUninit.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Leagues;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    /// <summary>
    /// Its view-model key strings ("gameMode", "tabs", "&lt;id&gt;_state" and so on) must match the
    /// names used by the bound view, or the lookups return components nothing displays.
    /// </summary>
    public sealed class GuiControllerMatchResultsScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GuiControllerAfterBattleProgressWidget AfterBattleProgressWidget { get; private set; }
        public GuiControllerQuestContentPart Quests { get; private set; }
        public GuiLeaguesPostBattleTab Leagues { get; private set; }
        
        private const string HighlightsTab = "highlights";
        private const string ScoreboardTab = "scoreboard";
        private const string QuestsTab = "quests";
        private const string LeaguesTab = "leagues";
        
        /// <summary>
        /// Maps each tab id to its localization key; CreateTab indexes it directly, so any new tab
        /// id must be added here first.
        /// </summary>
        private static readonly Dictionary<string, string> TabsLocKeys = new Dictionary<string, string>
        {
            { HighlightsTab, "results_screen_highlights" },
            { ScoreboardTab, "results_screen_scoreboard" },
            { QuestsTab, "postcombat_screen_complited_quests_tab" },
            { LeaguesTab, "postcombat_screen_leagues_and_divisions_tab" }
        };

        /// <summary>
        /// Tabs that show the team scores and result info panel; selecting any other tab hides it.
        /// </summary>
        private static readonly HashSet<string> ShowResultInfoTabs = new HashSet<string>
        {
            HighlightsTab,
            ScoreboardTab
        };
        
        /// <summary>
        /// Holds only the tabs actually created, so locked quests or a missing league division
        /// leave their ids out and UpdateStates never touches them.
        /// </summary>
        private readonly Dictionary<string, ModelComponentBool> _tabsStates = new Dictionary<string, ModelComponentBool>();
        
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly IPlayerIconProvider _iconProvider;
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly ILockedContentManager _lockedContentManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        
        private ModelComponentDictionaryComponentsContainer _myTeamStatsTable;
        private ModelComponentDictionaryComponentsContainer _enemyTeamStatsTable;
        private ModelComponentText _myTeamScore;
        private ModelComponentText _enemyTeamScore;
        private ModelComponentBool _victoryState;
        private ModelComponentBool _defeatState;
        private ModelComponentBool _drawState;
        private ModelComponentText _gameModeComponent;
        private ModelComponentText _mapComponent;
        private ModelComponentText _gameDurationComponent;
        private GUIControllerTabsContainer _tabsContainer;
        private ModelComponentDictionaryComponentsContainer _allyTeamAvatarList;
        private ModelComponentDictionaryComponentsContainer _enemyTeamAvatarList;
        private ModelComponentDictionaryComponentsContainer _bestPlayers;
        private ModelComponentBool _isClaimAllAvailable;
        private ModelComponentBool _isToNextBattleAvailable;
        private ModelComponentBool _battleTeamsScoresVisible;
        private ModelComponentBool _hasCaptures;
        private GuiControllerCurrencies _controllerCurrencies;

        public GameEvent<GameEventArgs> OnClickMainMenu { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickToNextBattle { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickExitWithoutClaim { get; } = new GameEvent<GameEventArgs>();

        [Inject] private readonly ICurrenciesViewService _currenciesViewService;

        /// <summary>
        /// Keyed by the remapped character blueprint id, so characters sharing a remap share one
        /// loaded asset.
        /// </summary>
        private readonly Dictionary<BlueprintId, InternalResourceHolder> _resourceHolders =
            new Dictionary<BlueprintId, InternalResourceHolder>();

        protected override void CustomInit()
        {
            base.CustomInit();
            // The currency widget is bound to the battle resource context, the same context key
            // the quests and leagues parts and the character assets use.
            GuiModelComponentSubComponentContainer currencyWidget = ViewModel.Registry<GuiModelComponentSubComponentContainer>("currencyWidget");
            _controllerCurrencies = CreateInnerController<GuiControllerCurrencies, ModelsComponentContainer>(currencyWidget.ComponentContainer.Value, new GuiControllerSimpleParams(new Dictionary<string, object> { { "resourcesContextKey", "battleResourcesContext" } }));
            _currenciesViewService.UpdateDefaultCurrency(_controllerCurrencies);

            // An inner controller over the same ViewModel hosts the claim button, the progress
            // widget and the quests and leagues parts.
            GuiControllersComponentContainer buttonClaimAllContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            // The claim-all button and the lobby button both raise OnClickMainMenu, so listeners
            // cannot tell them apart.
            SubscribeAggregator.Redispatch(buttonClaimAllContainer.Registry<GuiComponentButton>("buttonClaimAll").OnClick, OnClickMainMenu);
            SubscribeAggregator.Redispatch(ViewModel.Clicked("buttonToLobby").OnEvent, OnClickMainMenu);
            SubscribeAggregator.Redispatch(ViewModel.Clicked("buttonToNextBattle").OnEvent, OnClickToNextBattle);
            
            // The next-tab button is handled locally, not redispatched, because it either advances
            // tabs or exits when quests are locked.
            SubscribeAggregator.ListenEvent(ViewModel.Clicked("buttonNextTab").OnEvent, HandleClickNextTab);

            _gameModeComponent = ViewModel.Text("gameMode");
            _mapComponent = ViewModel.Text("map");
            _gameDurationComponent = ViewModel.Text("gameDuration");
            
            _isClaimAllAvailable = ViewModel.Bool("isClaimAllAvailable");
            _isToNextBattleAvailable = ViewModel.Bool("isToNextBattleAvailable");

            _myTeamStatsTable = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("myTeamStatsTable");
            _enemyTeamStatsTable = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("enemyTeamStatsTable");
            _allyTeamAvatarList = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("allyTeamAvatars");
            _enemyTeamAvatarList = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("enemyTeamAvatars");
            _bestPlayers = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("bestPlayers");
            _myTeamScore = ViewModel.Text("scoreMyTeam");
            _enemyTeamScore = ViewModel.Text("scoreEnemyTeam");
            _victoryState = ViewModel.Bool("victoryState");
            _defeatState = ViewModel.Bool("defeatState");
            _drawState = ViewModel.Bool("drawState");
            _hasCaptures = ViewModel.Bool("hasCaptures");

            AfterBattleProgressWidget = buttonClaimAllContainer.Registry<GuiControllerAfterBattleProgressWidget>("battleProgressWidget");
            GuiControllerQuestContentPart questPart = new GuiControllerQuestContentPart("battleResourcesContext", null);
            Quests = buttonClaimAllContainer.RegistryComponent(QuestsTab, questPart);
            
            GuiLeaguesPostBattleTab leaguesPart = new GuiLeaguesPostBattleTab("battleResourcesContext");
            Leagues = buttonClaimAllContainer.RegistryComponent(LeaguesTab, leaguesPart);
            
            _battleTeamsScoresVisible = ViewModel.Bool("resultInfoState");

            ComponentModelTabsContainer tabsComponent = ViewModel.Registry<ComponentModelTabsContainer>("tabs");
            // The tabs controller must exist before InitTabs runs, which is why this stays ahead
            // of the InitTabs call below.
            _tabsContainer = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(new GUIModelTabsContainer(tabsComponent));
            SubscribeAggregator.ListenEvent(_tabsContainer.OnTabClick, HandleTabClick);

            InitTabs();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Releases every character asset loaded by GetCharacterDescription; clearing
            // afterwards stops a later init from returning descriptions whose assets are gone.
            foreach (InternalResourceHolder resourceHolder in _resourceHolders.Values)
            {
                _resourceContextManager.ReleaseAssetHolder(resourceHolder.Holder);
            }

            _resourceHolders.Clear();
        }

        private void InitTabs()
        {
            // Clearing first lets a repeated init rebuild the state map without keeping entries
            // for tabs that are no longer created.
            _tabsStates.Clear();

            // Creation order sets the tab order that Next() walks: highlights, scoreboard,
            // leagues, then quests when they are available.
            CreateHighlightsTab();
            CreateScoreboardTab();
            CreateLeaguesTab();
            CreateQuestsTab();

            _tabsContainer.SelectTab(HighlightsTab);
            // UpdateStates is not called during init, so the initial highlight and result-info
            // flags are set directly.
            _tabsStates[HighlightsTab].Value.Value = true;
            // Highlights is in ShowResultInfoTabs, so the result info panel starts visible.
            _battleTeamsScoresVisible.Value.Value = ShowResultInfoTabs.Contains(HighlightsTab);
        }

        private void CreateScoreboardTab()
        {
            CreateTab(ScoreboardTab);
        }

        private void CreateHighlightsTab()
        {
            CreateTab(HighlightsTab);
        }

        private void CreateQuestsTab()
        {
            // When quests are locked no tab is added and the view's quests tab state is forced off
            // instead.
            if (_lockedContentManager.IsUnlocked(LockableContent.Quests))
            {
                CreateTab(QuestsTab);
                return;
            }

            ViewModel.Bool("quests_state").Value.Value = false;
        }

        private void CreateLeaguesTab()
        {
            JasPlayer jasPlayer = _playerManager.PlayerState;

            // The leagues tab needs both leagues enabled and a division assigned; the division
            // itself is discarded.
            if (jasPlayer.Leagues.IsEnabled && jasPlayer.Leagues.Division.TryGet(out LeaguesPlayerTrait.PlayerDivision _))
            {
                CreateTab(LeaguesTab);
                return;
            }

            ViewModel.Bool("leagues_state").Value.Value = false;
        }

        private void CreateTab(string id)
        {
            // The tab label is the translated value of the id's localization key, e.g. "quests"
            // shows the text for "postcombat_screen_complited_quests_tab".
            _tabsContainer.AddTab<GuiControllerDefaultTab, GUIModelTab>(id).SetName(_localization.GetTranslate(TabsLocKeys[id]));
            // The state bool name is the id plus "_state", e.g. "leagues_state", the same name
            // CreateLeaguesTab sets to false when the tab is skipped.
            _tabsStates[id] = ViewModel.Bool(id + "_state");
        }

        private void HandleClickNextTab()
        {
            // With quests locked the next-tab button leaves the screen instead of advancing.
            if (LockedContentManagerCompanion.IsLocked(_lockedContentManager, LockableContent.Quests))
            {
                OnClickExitWithoutClaim?.Dispatch(this, null);
                return;
            }
            
            _tabsContainer.Next();
            // Next() only moves the selection, so the state flags are refreshed afterwards from
            // the new SelectedTabId.
            UpdateStates(_tabsContainer.SelectedTabId);
        }

        private void HandleTabClick(object sender, TabEventArgs args)
        {
            string id = args.Model.ID.Value;
            // States are updated before the tabs controller selects the clicked tab.
            UpdateStates(id);
            _tabsContainer.SelectTab(id);
        }

        private void UpdateStates(string id)
        {
            // Turns on only the matching tab's state and sets the result info panel from whether
            // the id is a highlights or scoreboard tab; an id with no entry turns every tab state
            // off.
            foreach ((string tabId, ModelComponentBool state) in _tabsStates)
            {
                state.Value.Value = tabId == id;
                _battleTeamsScoresVisible.Value.Value = ShowResultInfoTabs.Contains(id);
            }
        }

        public void SetToNextBattleAvailable(bool isAvailable)
        {
            // The button shows only when the caller allows it and the go-to-next-battle content is
            // unlocked.
            _isToNextBattleAvailable.Value.Value = isAvailable && _lockedContentManager.IsUnlocked(LockableContent.GoToNextBattle);
        }
        
        public void SetClaimAllActive(bool isActive)
        {
            _isClaimAllAvailable.Value.Value = isActive;
        }

        public void SetGameDuration(float time)
        {
            // Rounds to whole seconds, then splits into minutes and seconds, e.g. 125.6 becomes
            // 126, shown as "02:06"; matches of 100 minutes or more show three minute digits.
            int totalSeconds = Mathf.RoundToInt(time);
            int minutes = totalSeconds / 60;
            int seconds = totalSeconds % 60;
            _gameDurationComponent.Text.Value = string.Format("{0:00}:{1:00}", minutes, seconds);
        }

        /// <summary>
        /// Sorts the caller's list in place with ModelPlayerStatistics.CompareByScore, so rows are
        /// added in that order, and the caller sees the sorted list.
        /// </summary>
        public void AddPlayers(List<ModelPlayerStatistics> players, bool hasCaptures)
        {
            _hasCaptures.Value.Value = hasCaptures;

            players.Sort(ModelPlayerStatistics.CompareByScore);

            foreach (ModelPlayerStatistics item in players)
            {
                // Each player gets a scoreboard row and an avatar in its own team's containers,
                // chosen by IsAlly.
                ModelComponentDictionaryComponentsContainer table = item.IsAlly ? _myTeamStatsTable : _enemyTeamStatsTable;
                ModelComponentDictionaryComponentsContainer avatars = item.IsAlly ? _allyTeamAvatarList : _enemyTeamAvatarList;

                AddPlayerStats(table, item, hasCaptures);
                AddPlayerIcon(avatars, item);
            }
        }

        /// <summary>
        /// Inserts the MVP into the caller's list at the middle index before building cards, e.g.
        /// with four players the MVP becomes the third of five; the list is changed for the caller
        /// too.
        /// </summary>
        public void AddHighlightPlayers(List<ModelPlayerStatistics> players, ModelPlayerStatistics mvp)
        {
            players.Insert(players.Count / 2, mvp);
            
            foreach (var item in players)
            {
                AddHighlightPlayer(item);
            }
        }

        public void SetMyTeamScore(int score)
        {
            _myTeamScore.Text.Value = score.ToString();
        }
        
        public void SetEnemyTeamScore(int score)
        {
            _enemyTeamScore.Text.Value = score.ToString();
        }

        public void SetGameMode(GameMode mode, string map)
        {
            _gameModeComponent.Text.Value = _localization.GetGameModeName(mode);
            _mapComponent.Text.Value = _localization.GetMapName(map);
        }

        public void SetMatchResult(MatchResult matchResult)
        {
            // Exactly one of the three flags is true for Win, Defeat or Draw; any other value
            // leaves all three false.
            _victoryState.Value.Value = matchResult == MatchResult.Win;
            _defeatState.Value.Value = matchResult == MatchResult.Defeat;
            _drawState.Value.Value = matchResult == MatchResult.Draw;
        }

        private void AddHighlightPlayer(ModelPlayerStatistics stats)
        {
            // Cards are keyed by the actor id as a string, the same key form used for scoreboard
            // rows and avatars.
            string id = stats.GameResults.ActorId.ToString();
            string nick = stats.PlayerName;
            // A player with no title category is shown under the Kill statistic.
            StatisticType category = stats.TitleCategory.GetOrElse(StatisticType.Kill);
            ModelsComponentContainer container = new ModelsComponentContainer();
            // The container is added to the best players list first and filled afterwards.
            _bestPlayers.Model.Add(id, container);

            ModelComponentText playerNameModel = container.RegistryComponent("playerName", new ModelComponentText());
            // The bold localized "you" suffix marks the local player's name.
            string youText = $" <b>{_localization.GetTranslate("results_scoreboard_you")}</b>";
            playerNameModel.Text.Value = stats.IsMe ? nick + youText : nick;         
            
            // Uses the first character of the nickname; an empty nickname makes Substring throw.
            container.RegistryComponent("nickLetter", new ModelComponentText()).Text.Value = nick.Substring(0, 1);
            container.RegistryComponent("icon", new ModelComponentColor()).Value.Value = _iconProvider.GetByNick(nick);
            container.RegistryComponent("isMe", new ModelComponentBool()).Value.Value = stats.IsMe;
            container.RegistryComponent("isMVP", new ModelComponentBool()).Value.Value = stats.IsMvp;
            container.RegistryComponent("isAlly", new ModelComponentBool()).Value.Value = stats.IsAlly;
            container.RegistryComponent("hasStat", new ModelComponentBool()).Value.Value = stats.HasStat;
            // MVP cards show no statistic; others use a key built from the category name, e.g.
            // Kill gives "results_highlights_Kill".
            container.RegistryComponent("statName", new ModelComponentText()).Text.Value = stats.IsMvp ? string.Empty : _localization.GetTranslate($"results_highlights_{category}");
            // The category's total is read from the player's game results and cast to int before
            // formatting, so the category must exist in Stats.
            container.RegistryComponent("statValue", new ModelComponentText()).Text.Value = stats.IsMvp ? string.Empty : GetNumberString((int)stats.GameResults.Stats[category].Total);
            container.RegistryComponent("title", new ModelComponentText()).Text.Value = stats.IsMvp ? _localization.GetTranslate("results_highlights_mvp_title") : _localization.GetTranslate($"results_highlights_{category}_title");
            // The portrait comes from the character view asset, loaded and cached by
            // GetCharacterDescription.
            IViewCharacterDescription characterDescription = GetCharacterDescription(stats.GameResults.GameConfig, stats.TitleCharacter);
            container.RegistryComponent("characterIcon", new ModelComponentImage()).Img.Value = characterDescription.BestPlayerIcon;
        }
        
        private void AddPlayerStats(ModelComponentDictionaryComponentsContainer parentContainer, ModelPlayerStatistics stats, bool hasCaptures)
        {
            string id = stats.GameResults.ActorId.ToString();
            string nick = stats.PlayerName;
            ModelsComponentContainer container = new ModelsComponentContainer();

            // Rows reuse the same "you" suffix as the highlight cards; the registry helpers on the
            // container create each named component.
            string youText = $" <b>{_localization.GetTranslate("results_scoreboard_you")}</b>";
            container.Text("playerName").Text.Value = stats.IsMe ? nick + youText : nick;
            container.Text("nickLetter").Text.Value = nick.Substring(0, 1);
            container.Color("icon").Value.Value = _iconProvider.GetByNick(nick);
            // Kills, deaths and assists are shown as "kills / deaths / assists", e.g. "7 / 3 / 5".
            container.Text("kda").Text.Value = $"{stats.Kills} / {stats.Dead} / {stats.Assist}";
            container.Text("damageCount").Text.Value = GetNumberString((int)stats.Damage);
            container.Text("beaconsCount").Text.Value = stats.Beacons.ToString();
            container.Text("score").Text.Value = GetNumberString(stats.Score);
            container.Bool("isMe").Value.Value = stats.IsMe;
            container.Bool("isMVP").Value.Value = stats.IsMvp;
            // Every row is added with isLast false.
            container.Bool("isLast").Value.Value = false;
            container.Bool("hasCaptures").Value.Value = hasCaptures;
            
            // The row is added only after all its fields are set.
            parentContainer.Model.Add(id, container);
        }

        private void AddPlayerIcon(ModelComponentDictionaryComponentsContainer container, ModelPlayerStatistics stats)
        {
            // Avatars are keyed by actor id, matching the player's scoreboard row key.
            string id = stats.GameResults.ActorId.ToString();
            ModelsComponentContainer playerContainer = new ModelsComponentContainer();
            string nick = stats.PlayerName;
            playerContainer.RegistryComponent("nicknameLetter", new ModelComponentText()).Text.Value = nick.Substring(0, 1);
            playerContainer.RegistryComponent("icon", new ModelComponentColor()).Value.Value = _iconProvider.GetByNick(nick);

            container.Model.Add(id, playerContainer);
        }
        
        private IViewCharacterDescription GetCharacterDescription(JasGameConfig gameConfig, BlueprintId id)
        {
            // The character must exist in the game config's character table.
            CharacterDescription description = gameConfig.Characters[id];
            BlueprintId assetRemapId = id;

            // An asset remap replaces the id used for both the cache key and the asset path.
            if (description.AssetRemap.TryGet(out string remapId))
            {
                assetRemapId = BlueprintId.ValueOf(remapId);
            }

            // A cached description is returned without loading the asset again.
            if (_resourceHolders.TryGetValue(assetRemapId, out InternalResourceHolder info))
            {
                return info.Description;
            }

            // The asset is requested from the battle resource context and its handle stays in the
            // cache until CustomUninit releases it.
            IResourceRequestHandle<GameObject> handle = _resourceContextManager.GetAsset<GameObject>(
                ResourcesPathUtils.MakeCharacterViewDescriptionPath(assetRemapId.Value), "battleResourcesContext");
            // The loaded prefab must carry an IViewCharacterDescription component for the card's
            // portrait.
            IViewCharacterDescription result = handle.Value.GetComponent<IViewCharacterDescription>();
            _resourceHolders.Add(assetRemapId, new InternalResourceHolder(handle, result));

            return result;
        }

        private static string GetNumberString(int value)
        {
            // The format groups digits in threes with literal spaces, and Trim removes the spaces
            // left over for short numbers, e.g. 1234567 gives "1 234 567" and 42 gives "42".
            return value.ToString("### ### ##0").Trim();
        }

        /// <summary>
        /// Pairs a loaded asset's holder, needed to release it, with the description read from it.
        /// </summary>
        private class InternalResourceHolder
        {
            public readonly IResourceHolder Holder;
            public readonly IViewCharacterDescription Description;

            public InternalResourceHolder(IResourceHolder holder, IViewCharacterDescription description)
            {
                Holder = holder;
                Description = description;
            }
        }
    }
}
