/*
 * Drives one section of the quests screen by writing values into named components of its model
 * container, which a view reads. CustomInit loads faction colours, quest settings and a
 * progression view description from the resource context, then registers the timer, flags, texts
 * and the quests container. It must run before the setters and fill methods, because every
 * component field is assigned there. FillQuests rebuilds the container keyed by quest id and hands
 * each entry to InitQuestView. FillNewProgressForQuests then animates progress on entries that
 * already exist, and UpdateQuestsHighlights copies the content highlight state into the per-quest
 * flags kept in _highlights.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Quests;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Services.ResourcesStorageService;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Quests
{
    public sealed partial class GuiControllerQuestContentPart : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Holds the three highlight flags of one quest's view model, so UpdateQuestsHighlights can
        /// set them without looking the components up again.
        /// </summary>
        private struct QuestHighlights
        {
            public readonly ModelComponentBool NewHighlight;
            public readonly ModelComponentBool CompletedHighlight;
            public readonly ModelComponentBool Claim;

            public QuestHighlights(ModelComponentBool newHighlight, ModelComponentBool completedHighlight, ModelComponentBool claim)
            {
                NewHighlight = newHighlight;
                CompletedHighlight = completedHighlight;
                Claim = claim;
            }
        }

        /// <summary>
        /// Optional injection, so this can be null. UpdateQuestsHighlights then returns without
        /// changing any flag.
        /// </summary>
        [InjectOptional] private readonly IContentHighlightController _contentHighlight;
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly AmountRewardResolver _countResolver;

        /// <summary>
        /// Null when the part was built without an event. CustomInit then skips the redispatch, so
        /// the end of the countdown reaches no outside listener.
        /// </summary>
        private readonly GameEvent<GameEventArgs> _timerFinishedEvent;


        private readonly string _resourceContext;
        private FactionsViewDescription _factionColorSettings;
        private QuestSettings _settings;
        private IResourceRequestHandle<IProgressionViewDescription> _progressionViewDescriptionHolder;
        private IProgressionViewDescription _progressionViewDescription;

        private ModelComponentDictionaryComponentsContainer _container;
        private ModelComponentTimer _timer;
        private ModelComponentText _rerollsText;
        private ModelComponentBool _isActive;
        private ModelComponentBool _hasRerolls;
        private ModelComponentBool _hasTimer;
        private ModelComponentBool _hasQuests;
        private ModelComponentInt _questsCount;

        /// <summary>
        /// Uses the lobby resource context and no timer event.
        /// </summary>
        [UsedImplicitly]
        public GuiControllerQuestContentPart() : this("lobbyResourcesContext")
        {
        }

        public GuiControllerQuestContentPart(GameEvent<GameEventArgs> timerFinishedEvent) : this("lobbyResourcesContext", timerFinishedEvent)
        {
        }

        /// <summary>
        /// The resource context chooses where CustomInit loads its assets from. The timer event is
        /// optional and defaults to null.
        /// </summary>
        public GuiControllerQuestContentPart(string resourceContext, GameEvent<GameEventArgs> timerFinishedEvent = null)
        {
            _resourceContext = resourceContext;
            _timerFinishedEvent = timerFinishedEvent;
        }
        
        private static readonly ILog Log = LogManager.CreateLog<GuiControllerQuestContentPart>();
        /// <summary>
        /// The screen redispatches these three events onto its own events of the same names.
        /// </summary>
        public GameEvent<GameEventSimpleArg<PlayerQuest>> OnClaimRewardClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
        public GameEvent<GameEventSimpleArg<PlayerQuest>> OnRerollClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
        public GameEvent<GameEventSimpleArg<PlayerQuest>> OnGoToClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerQuest>>();
        /// <summary>
        /// Maps a quest id to that quest's highlight flags. UpdateQuestsHighlights visits only the
        /// ids stored here.
        /// </summary>
        private readonly Dictionary<string, QuestHighlights> _highlights = new Dictionary<string, QuestHighlights>();

        protected override void CustomInit()
        {
            base.CustomInit();
            // Emptied on each init, so flags left over from an earlier model are not updated
            // against new highlight state.
            _highlights.Clear();

            _factionColorSettings = ResourcesAggregator.GetAsset<FactionsViewDescription>("faction/factions_view_description", _resourceContext).Value;
            _settings = ResourcesAggregator.GetAsset<QuestSettings>("Settings/QuestSettings", _resourceContext).Value;

            _progressionViewDescriptionHolder = ResourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", _resourceContext);
            _progressionViewDescription = _progressionViewDescriptionHolder.Value;

            // All components below are looked up by name in the same container. The view must use
            // the same names.
            var model = Model.ComponentContainer.Value;

            _timer = model.Registry<ModelComponentTimer>("timer");
            _isActive = model.Bool("isActive");
            _container = model.Container("questsContainer");

            _rerollsText = model.Text("rerolls");
            _hasRerolls = model.Bool("hasRerolls");
            _hasQuests = model.Bool("hasQuests");
            _hasTimer = model.Bool("hasTimer");
            _questsCount = model.Registry<ModelComponentInt>("questsCount");
            // Forwards the timer's countdown-finished event to the event passed in the
            // constructor, when there is one.
            if (_timerFinishedEvent != null)
            {
                SubscribeAggregator.Redispatch(_timer.OnCountdownFinished, _timerFinishedEvent);
            }

            // A freshly initialised part starts active. Callers turn it off through
            // SetActive(false).
            SetActive(true);
        }

        public void SetActive(bool isActive)
        {
            _isActive.Value.Value = isActive;
        }

        /// <summary>
        /// Sets hasRerolls to true for any count, including zero. The count only goes into the
        /// translated text.
        /// </summary>
        public void SetRerolls(int count)
        {
            _hasRerolls.Value.Value = true;
            _rerollsText.Text.Value = _localization.GetTranslate("quests_window_rerolls_left", count);
        }

        public void SetRerollTimer(TimeSpan timeToUpdate)
        {
            _hasTimer.Value.Value = true;
            _timer.Value.Value = timeToUpdate;
        }

        /// <summary>
        /// Resets the quest count to zero before the container is refilled. FillWith matches
        /// entries by quest.Id, and the first callback argument is ignored. Highlights are
        /// refreshed at the end so the entries just built get their current flags.
        /// </summary>
        public void FillQuests(IEnumerable<PlayerQuest> quests, bool hasRerolls = false)
        {
            _questsCount.Value.Value = 0;
            _container.FillWith(quests, quest => quest.Id, (_, container, model) =>
            {
                InitQuestView(container, model, hasRerolls);
            });
            UpdateQuestsHighlights();
        }

        /// <summary>
        /// Expects every QuestId to be in the container already, as FillQuests leaves it. For old
        /// progress 3 and new progress 5, newProgress gets min 3 and max 5, and progress starts at
        /// 3. A collected quest gets hasNewProgress false, but its range and progress are still
        /// written.
        /// </summary>
        public void FillNewProgressForQuests(IEnumerable<ChangedQuestsTracker.ChangedQuestInfo> quests)
        {
            foreach (var questInfo in quests)
            {
                var model = _container.Model[questInfo.QuestId];
                model.Bool("hasNewProgress").Value.Value = questInfo.Quest.State != QuestState.Collected;
                var hasNewProgress = model.Registry<ModelComponentMinMax>("newProgress");
                hasNewProgress.Min.Value = questInfo.OldProgress;
                hasNewProgress.Max.Value = questInfo.NewProgress;
                model.Get<ModelComponentFloat>("progress").Value.Value = questInfo.OldProgress;
            }
        }

        /// <summary>
        /// Checks each stored quest id against the new, completed and claim highlight values, and
        /// sets each flag to whether that id matches.
        /// </summary>
        public void UpdateQuestsHighlights()
        {
            if (_contentHighlight == null)
            {
                return;
            }

            foreach (var (questId, questHighlights) in _highlights)
            {
                questHighlights.NewHighlight.Value.Value = _contentHighlight.NewQuest.Value.Is(questId);
                questHighlights.CompletedHighlight.Value.Value = _contentHighlight.CompletedQuest.Value.Is(questId);
                questHighlights.Claim.Value.Value = _contentHighlight.ClaimQuest.Value.Is(questId);
            }
        }

        /// <summary>
        /// Looks up the faction's colour in the faction view description loaded in CustomInit.
        /// </summary>
        private Color GetFactionColor(Faction faction)
        {
            return _factionColorSettings.GetColor(faction);
        }
    }
}
