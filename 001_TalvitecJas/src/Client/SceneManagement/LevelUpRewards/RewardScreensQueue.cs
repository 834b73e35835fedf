/*
 * Shows reward and level-up dialogs one after another, so at most one of them is open at a time.
 * Each Show call stores a deferred initializer and starts a single coroutine if none is running.
 * The coroutine runs one initializer, which creates the dialog in _dialog. It then waits for that
 * dialog's OnClaim, closes the dialog and moves on. Screens queued during a run are taken by the
 * same loop. When the queue is empty it clears its state and raises OnAllScreensShowed and the
 * optional tutorial notification. RewardsCollection pairs reward containers with their things,
 * copied into arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.RewardPopUps;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.LevelUpRewards
{
    /// <summary>
    /// Optional settings for a rewards popup. A None resource context is replaced by the queue's
    /// own context when the screen is initialized.
    /// </summary>
    public struct RewardScreenViewOptions
    {
        public Maybe<string> resourceContext;
        public Maybe<string> headerLocalizationKey;
        public Maybe<string> rewardOriginHeaderLocalizationKey;


        public RewardScreenViewOptions(Maybe<string> resourceContext, Maybe<string> headerLocalizationKey,
            Maybe<string> rewardOriginHeaderLocalizationKey)
        {
            this.rewardOriginHeaderLocalizationKey = rewardOriginHeaderLocalizationKey;
            this.resourceContext = resourceContext;
            this.headerLocalizationKey = headerLocalizationKey;
        }

        /// <summary>
        /// Each access builds a new all-None value; as a struct, WithContext changes only its own
        /// copy.
        /// </summary>
        public static RewardScreenViewOptions Default =>
            new RewardScreenViewOptions(Maybe.None<string>(),
                Maybe.None<string>(), Maybe.None<string>());

        public static RewardScreenViewOptions WithContext(string context)
        {
            var instance = Default;
            instance.resourceContext = Maybe.Some(context);
            return instance;
        }
    }

    public sealed class RewardScreensQueue : IDisposable, IRewardScreensQueue
    {
        private readonly IGuiManager _guiManager;
        [CanBeNull]
        private readonly IMetaTutorialEventsAggregator _metaTutorialEventsAggregator;
        private readonly ISoundService _soundService;
        private readonly IProcessAggregator _processAggregators;

        /// <summary>
        /// Read when each screen is initialized, not when it is queued, so OverrideResourceContext
        /// also affects screens already waiting in the queue.
        /// </summary>
        private string _resourceContext = "lobbyResourcesContext";

        /// <summary>
        /// Holds initializers, not dialogs; a queued screen's dialog is created only after the
        /// previous one has been claimed.
        /// </summary>
        private readonly Queue<Action> _screensInitializations = new Queue<Action>();

        private GuiControllerRewardScreen _dialog;
        /// <summary>
        /// Non-null for the whole run, including while the last dialog is still open;
        /// HasScreensInQueue relies on this.
        /// </summary>
        private ICoroutineProcessor _showProcess;

        public GameEvent<GameEventArgs> OnAllScreensShowed { get; } = new GameEvent<GameEventArgs>();

        public RewardScreensQueue(IProcessAggregatorsFactory processAggregatorsFactory,
            IGuiManager guiManager,
            [InjectOptional] IMetaTutorialEventsAggregator metaTutorialEventsAggregator,
            ISoundService soundService)

        {
            _processAggregators = processAggregatorsFactory.Create();

            _guiManager = guiManager;
            _metaTutorialEventsAggregator = metaTutorialEventsAggregator;
            _soundService = soundService;
        }

        public void OverrideResourceContext(string resourceContext)
        {
            _resourceContext = resourceContext;
        }

        public void ShowAccountLevelUp(AccountProgression progression, int level)
        {
            // If a run is already going, Show returns early and this item is picked up because the
            // loop rechecks Count after each dialog.
            _screensInitializations.Enqueue(() => { InitAccountLevelUp(progression, level); });
            Show();
        }

        public void ShowFactionLevelUp(AccountProgression progression, Faction faction, int level)
        {
            _screensInitializations.Enqueue(() => { InitFactionLevelUp(progression, faction, level); });
            Show();
        }

        public void ShowRewards(RewardsContainer container, IEnumerable<IRewardThing> things)
        {
            ShowRewards(container, things, RewardScreenViewOptions.Default);
        }

        public void ShowRewards(RewardsContainer container, IEnumerable<IRewardThing> things,
            RewardScreenViewOptions viewOptions)
        {
            _screensInitializations.Enqueue(() => { InitRewards(new RewardsCollection(container, things), viewOptions); });
            Show();
        }

        public void ShowRewards(RewardsCollection rewardsCollection, RewardScreenViewOptions viewOptions)
        {
            _screensInitializations.Enqueue(() => { InitRewards(rewardsCollection, viewOptions); });
            Show();
        }

        public void ShowRewards(RewardsContainer container)
        {
            // Shows every thing in the container, with default view options.
            ShowRewards(container, container.GetAllThings());
        }

        public bool HasScreensInQueue => _showProcess != null;

        /// <summary>
        /// Polls once per frame until the show process has finished and cleared its handle.
        /// </summary>
        public IEnumerator WaitForScreensFinish()
        {
            while (HasScreensInQueue)
            {
                yield return null;
            }
        }

        private void Show()
        {
            if (_showProcess != null)
            {
                return;
            }
            
            _showProcess = _processAggregators.RegisterIEnumerateProcessor(ShowProcess());
        }

        private IEnumerator ShowProcess()
        {
            // ShouldContinue always returns true, so the loop ends only when the queue is empty.
            while (_screensInitializations.Count > 0 && ShouldContinue())
            {
                _screensInitializations.Dequeue().Invoke();
                // The next initializer runs only after this dialog has been claimed and closed.
                yield return WaitForDialogClose();
            }

            // Clearing and nulling the handle lets a later Show start a fresh process.
            _screensInitializations.Clear();
            _showProcess.Stop();
            _showProcess = null;

            // Raised after _showProcess is null, so handlers see HasScreensInQueue false, and any
            // screen they queue starts a new run.
            OnAllScreensShowed?.Dispatch(this, null);
            _metaTutorialEventsAggregator?.NotifyRewardsScreensShowed();
        }

        private void InitAccountLevelUp(AccountProgression progression, int level)
        {
            _dialog = _guiManager
                .CreateDialog<GuiControllerRewardScreen, GuiComponentedView, ModelsComponentContainer>(
                    GuiMap.RewardsScreens.LevelUp, ShowDialogOptions.DefaultDialogOption, _resourceContext);
            _dialog.LoadResources(_resourceContext);
            // Maybe None here marks an account level-up, while InitFactionLevelUp passes the
            // faction for the same dialog type.
            _dialog.InitLevelUp(progression, Maybe<Faction>.None, level);
            _soundService.SendUISoundEvent(UISoundEventTypes.LevelUp);
        }

        private void InitFactionLevelUp(AccountProgression progression, Faction faction, int level)
        {
            _dialog = _guiManager.CreateDialog<GuiControllerRewardScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.RewardsScreens.LevelUp, ShowDialogOptions.DefaultDialogOption, _resourceContext);
            _dialog.LoadResources(_resourceContext);
            _dialog.InitLevelUp(progression, Maybe.Some(faction), level);
            _soundService.SendUISoundEvent(UISoundEventTypes.LevelUp);
        }

        private void InitRewards(RewardsCollection rewardsCollection, RewardScreenViewOptions viewOptions)
        {
            // A caller's context wins: WithContext("x") keeps "x", while Default options get the
            // queue's current _resourceContext.
            viewOptions.resourceContext = Maybe.Some(viewOptions.resourceContext.GetOrElse(_resourceContext));
            _dialog = RewardsPopup.ShowRewardsPopup(_guiManager, rewardsCollection, viewOptions);
        }

        /// <summary>
        /// The dialog is closed only after OnClaim fires. A local flag set by the handler is polled
        /// each frame, then the handler is removed and the dialog closed and dropped.
        /// </summary>
        private IEnumerator WaitForDialogClose()
        {
            bool isClosed = false;

            _dialog.OnClaim.AddSubscription(OnClose);

            void OnClose(object sender, GameEventArgs args)
            {
                isClosed = true;
            }

            while (isClosed == false)
            {
                yield return null;
            }

            _dialog.OnClaim.RemoveSubscription(OnClose);
            _dialog.Close();
            _dialog = null;
        }

        /// <summary>
        /// Closes an open dialog; initializers still queued are never run.
        /// </summary>
        public void Dispose()
        {
            _processAggregators.UnInit();
            _dialog?.Close();
            _dialog = null;
        }

        private static bool ShouldContinue()
        {
           return true;
        }
    }
    
    /// <summary>
    /// Holds reward containers with their things copied to arrays at construction, so later changes
    /// to the source sequences do not affect it.
    /// </summary>
    public sealed class RewardsCollection : IEnumerable<RewardsCollection.UnpackedRewardsContainer>
    {
        private readonly UnpackedRewardsContainer[] _collection;

        public RewardsCollection(IEnumerable<UnpackedRewardsContainer> collection)
        {
            _collection = collection.ToArray();
        }

        public RewardsCollection(RewardsContainer container, IEnumerable<IRewardThing> things)
        {
            _collection = new[]
            {
                new UnpackedRewardsContainer(container, things)
            };
        }

        public RewardsCollection(RewardsContainer container)
        {
            _collection = new[]
            {
                new UnpackedRewardsContainer(container)
            };
        }

        public int Length => _collection.Length;
        
        public IEnumerator<UnpackedRewardsContainer> GetEnumerator()
        {
            foreach (var element in _collection)
            {
                yield return element;
            }
        }

        /// <summary>
        /// Lets a RewardsContainer be passed where a RewardsCollection is expected, unpacked with
        /// all of its things.
        /// </summary>
        public static implicit operator RewardsCollection(RewardsContainer container)
        {
            return new RewardsCollection(container);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public sealed class UnpackedRewardsContainer
        {
            public UnpackedRewardsContainer(RewardsContainer container)
            {
                Container = container;
                Things = container.GetAllThings().ToArray();
            }
            
            /// <summary>
            /// Unlike the one-argument constructor, the things shown are whatever the caller
            /// passes, not necessarily all of the container's things.
            /// </summary>
            public UnpackedRewardsContainer(RewardsContainer container, IEnumerable<IRewardThing> things)
            {
                Container = container;
                Things = things.ToArray();
            }

            public IReadOnlyCollection<IRewardThing> Things { get; }

            public RewardsContainer Container { get; }
        }
    }
}
