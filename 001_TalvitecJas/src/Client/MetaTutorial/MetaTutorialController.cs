/*
 * Tracks meta-tutorial progress for the current player and keeps three records in line: an
 * in-memory step cache, the player state from the meta server, and client-side storage. Initialize
 * first resends steps the server lacks. It then decides whether the tutorial is already finished,
 * from the stored flag, the skip setting, the old-player check or unlocked content. Only when it
 * is not finished does it start building the tutorial behaviour, then hands itself to that
 * behaviour as its "controller" variable. Behaviour-tree actions call MarkStepCompleted and
 * CompleteTutorial, which write storage, send commands to the server and raise analytics.
 * Completion unlocks all locked content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Shared.Logging;
using Zenject;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public sealed class MetaTutorialController : IMetaTutorialController, IInitializable, IDisposable
    {
        private static readonly ILog Log = LogManager.CreateLog<MetaTutorialController>();

        private readonly MetaTutorialBehaviourFactory _behaviourFactory;
        private readonly ITutorialLockedContentManager _lockedContent;
        private readonly IProcessAggregator _processAggregator;
        private readonly IAnalyticsClient _analyticsClient;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly IMetaApi _metaApi;
        private readonly IMetaTutorialStateStorage _stateStorageOnClient;
        /// <summary>
        /// Coroutine that builds the tutorial behaviour. It stays null when Initialize returns
        /// early because the tutorial is complete, which is why Dispose uses a null-conditional
        /// call.
        /// </summary>
        private ICoroutineProcessor _loadProcess;
        /// <summary>
        /// PlayerPrefs flag recording that the old-player check has run, so the check runs at most
        /// once per device.
        /// </summary>
        private const string TutorialMigrationKey = "CompleteTutorForUsersFrom_v0.92";
        /// <summary>
        /// Equals the storage's per-step PlayerPrefs key ("MetaTutorial." plus a step name). If
        /// that key is present, the tutorial is completed outright.
        /// </summary>
        private const string FirstTutorialStepKey = "MetaTutorial.s1_equip_weapon";

        /// <summary>
        /// Steps known to be done, whatever the source, so repeat checks skip the player-state and
        /// storage lookups. Entries are only ever added.
        /// </summary>
        private readonly HashSet<string> _stepsCache = new();

        public MetaTutorialController(
            MetaTutorialBehaviourFactory behaviourFactory,
            IProcessAggregatorsFactory processAggregatorsFactory,
            ITutorialLockedContentManager lockedContent,
            IAnalyticsClient analyticsClient,
            IPlayerManagerHighLevel playerManager,
            IMetaTutorialStateStorage stateStorage,
            IMetaApi metaApi)
        {
            _behaviourFactory = behaviourFactory;
            _lockedContent = lockedContent;
            _processAggregator = processAggregatorsFactory.Create();
            _analyticsClient = analyticsClient;
            _playerManager = playerManager;
            _stateStorageOnClient = stateStorage;
            _metaApi = metaApi;
        }

        public bool IsCurrentStepCompleted { get; set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Checks the sources cheapest first: the completed flag, the cache, the server player
        /// state, then client storage. A step found only in client storage is sent to the server
        /// again, because the server lacks it. Every hit is cached.
        /// </summary>
        public bool IsStepCompleted(string step)
        {
            if (IsCompleted)
                return true;

            if (_stepsCache.Contains(step))
                return true;

            if (_playerManager.PlayerState.Tutorial.IsTutorialStepCompleted(step))
            {
                _stepsCache.Add(step);
                return true;
            }

            if (_stateStorageOnClient.IsTutorialStepMarkedCompleted(step))
            {
                MarkStepAsCompletedOnMetaServer(step);
                _stepsCache.Add(step);
                return true;
            }

            return false;
        }

        public void MarkStepCompleted(string step)
        {
            // Known steps return here, so the storage write, the server command and the analytics
            // event happen once per step for this controller. Note that IsStepCompleted may itself
            // resend a step found only in client storage.
            if (IsCompleted || IsStepCompleted(step))
                return;

            // MarkStepAsCompletedOnMetaServer adds the step to the cache again, and the HashSet
            // ignores the duplicate.
            _stepsCache.Add(step);
            MarkStepAsCompletedOnMetaServer(step);
            _stateStorageOnClient.MarkTutorialStepAsCompleted(step);

            Log.Debug($"Meta tutorial step `{step}` completed!");

            _analyticsClient
                .CreateEvent("tutorial_meta")
                .Set("step", step)
                .Complete();
        }

        public void CompleteTutorial()
        {
            if (IsCompleted)
                return;

            Complete();
        }

        public void Dispose()
        {
            _loadProcess?.Stop();
        }

        /// <summary>
        /// Stores this controller in the created behaviour's "controller" variable, which
        /// BaseMetaTutorialAction reads, then unsubscribes so this runs only once.
        /// </summary>
        private void OnBehaviourCreated()
        {
            _behaviourFactory.CreateVariable("controller", this);
            _behaviourFactory.OnBehaviourCreated -= OnBehaviourCreated;
        }

        /// <summary>
        /// Order: the storage flag, then the in-memory flag, then unlock all content, then the
        /// Finish command to the server. The guard makes the several completion paths in Initialize
        /// take effect only once.
        /// </summary>
        private void Complete()
        {
            if (IsCompleted)
            {
                return;
            }

            _stateStorageOnClient.MarkTutorialAsCompleted();
            IsCompleted = true;
            _lockedContent.UnlockAll();
            
            _metaApi.ExecuteCommand(TutorialStepMarkAsCompletedCommand.Finish());
            
            Log.Debug("Meta tutorial completed!");
        }

        /// <summary>
        /// Steps are resent before any completion check, so the server gets them even when the
        /// tutorial turns out to be finished. IsCompleted is loaded from storage before Complete
        /// can run, so Complete's guard sees a stored completion. The behaviour is built only if no
        /// path completed the tutorial.
        /// </summary>
        void IInitializable.Initialize()
        {
            ResendPreviouslyCompletedSteps();
            IsCompleted = _stateStorageOnClient.IsTutorialMarkedAsCompleted();

            if (GameSettings.Instance.SkipMetaTutor)
            {
                Complete();
            }

            TryCompleteTutorForOldPlayers();

            // Content already unlocked for the finished tutorial means the tutorial counts as
            // done, so storage and the server are brought in line.
            if (_lockedContent.IsUnlocked(LockableContent.MetaTutorialFinished) && !IsCompleted)
            {
                Complete();
            }

            if (IsCompleted)
            {
                return;
            }

            // Subscribes before registering the process, so the handler is in place when the
            // factory raises OnBehaviourCreated.
            _behaviourFactory.OnBehaviourCreated += OnBehaviourCreated;
            _loadProcess = _processAggregator.RegisterIEnumerateProcessor(_behaviourFactory.CreateBehaviourProcess());
        }

        private void TryCompleteTutorForOldPlayers()
        {
            if (PrefsUtils.GetBool(TutorialMigrationKey))
            {
                // Migration already applied
                return;
            }

            if (UnityEngine.PlayerPrefs.HasKey(FirstTutorialStepKey))
            {
                Complete();
                Log.Info("Complete tutor for the old players");
            }

            // Set whether or not the key was found, so this path never completes the tutorial on a
            // later run, even if the key appears afterwards.
            PrefsUtils.SetBool(TutorialMigrationKey, true);
        }

        /// <summary>
        /// Compares the steps in client storage with the server state and sends every missing step
        /// in one command, or none when nothing is missing. Example: client has {s1, s2} and the
        /// server has s1, so one command is sent with [s2].
        /// </summary>
        private void ResendPreviouslyCompletedSteps()
        {
            var playerTutorial = _playerManager.PlayerState.Tutorial;
            var stepsCompletedOnClient = _stateStorageOnClient.GetCompletedSteps();

            List<string> stepsToMark = null;

            foreach (var step in stepsCompletedOnClient)
            {
                if (playerTutorial.IsTutorialStepCompleted(step))
                {
                    continue;
                }

                Log.Info($"Meta tutorial step missed on server were found (step={step})");
                (stepsToMark ??= new List<string>()).Add(step);
            }

            if (stepsToMark == null)
            {
                return;
            }

            MarkStepAsCompletedOnMetaServer(stepsToMark.ToArray());
        }

        private void MarkStepAsCompletedOnMetaServer(string step)
        {
            MarkStepAsCompletedOnMetaServer(new[] {step});
        }

        /// <summary>
        /// The command is not awaited, and the steps are cached at once, so later IsStepCompleted
        /// calls return true without asking the server again.
        /// </summary>
        private void MarkStepAsCompletedOnMetaServer(string[] steps)
        {
            _metaApi.ExecuteCommand(new TutorialStepMarkAsCompletedCommand
            {
                steps = steps
            });

            foreach (var step in steps)
            {
                _stepsCache.Add(step);
            }
        }
    }
}
