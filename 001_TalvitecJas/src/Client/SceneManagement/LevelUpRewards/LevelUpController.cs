/*
 * Shows level-up screens for levels the player has reached but not yet viewed, triggered by each
 * player state change or by a direct TryShowRewards call. One scan covers every faction and then
 * the account. For each, it first awaits a command that marks the current level as viewed, then
 * queues one screen per unviewed level on the reward screens queue. The state-change subscription
 * is removed for the whole scan and restored at its end. DisableStateListening turns listening off
 * for good, because Subscribe then returns early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Progressions;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.LevelUpRewards
{
    public sealed class LevelUpController : IDisposable
    {
        private readonly IRewardScreensQueue _rewardScreensQueue;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly IProcessAggregator _processAggregators;
        private ICoroutineProcessor _showRewardsScreenProcess;

        /// <summary>
        /// Set only by DisableStateListening and never cleared, so once true no later Subscribe
        /// call re-attaches the handler.
        /// </summary>
        private bool _isStateListeningDisabled;
        
        public LevelUpController(IRewardScreensQueue rewardScreensQueue, IPlayerManagerHighLevel playerManager, IProcessAggregatorsFactory processAggregatorsFactory)
        {
            _rewardScreensQueue = rewardScreensQueue;
            _playerManager = playerManager;
            // Each controller owns its own aggregator; scans are registered on it, and it is
            // released by UnInit in Dispose.
            _processAggregators = processAggregatorsFactory.Create();

            Subscribe();
        }

        public void Dispose()
        {
            Unsubscribe();
            _processAggregators.UnInit();
        }

        public void Subscribe()
        {
            if (_isStateListeningDisabled)
            {
                return;
            }
            // Removing first keeps repeated Subscribe calls from attaching the handler more than
            // once.
            Unsubscribe();
            _playerManager.OnPlayerStateChanged.AddSubscription(OnPlayerStateChanged);
        }

        public void DisableStateListening()
        {
            _isStateListeningDisabled = true;
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            _playerManager.OnPlayerStateChanged.RemoveSubscription(OnPlayerStateChanged);
        }

        private void OnPlayerStateChanged(object sender, GameEventArgs args)
        {
            TryShowRewards();
        }

        /// <summary>
        /// Stays true until both this scan ends and the queue has no show process, so a caller can
        /// wait out the whole level-up flow.
        /// </summary>
        public bool IsLevelUpRewardsInProgress => _showRewardsScreenProcess != null || 
                                                  _rewardScreensQueue.HasScreensInQueue;
        
        public void TryShowRewards()
        {
            // This static session-wide switch suppresses scans entirely; nothing is queued and no
            // levels are marked viewed.
            if (LevelUpControllerSetup.DisableMessagesInCurrentSession)
            {
                return;
            }
            
            // Only one scan runs at a time; calls made while a scan is in progress are ignored,
            // not deferred.
            if (_showRewardsScreenProcess != null)
            {
                return;
            }
            
            _showRewardsScreenProcess = _processAggregators.RegisterIEnumerateProcessor(TryShowRewardsScreens());
            // A scan with nothing to wait for ends inside the call above, before it is stored.
            if (_showRewardsScreenProcess.IsCompleted) _showRewardsScreenProcess = null;
        }

        private IEnumerator TryShowRewardsScreens()
        {
            // While unsubscribed, state changes, including those caused by the commands below, do
            // not reach OnPlayerStateChanged.
            Unsubscribe();
            
            var progression = _playerManager.PlayerState.AccountProgression;

            foreach (var (faction, factionProgression) in progression.Factions)
            {
                // Example: LastViewedLevelUp 3 and Level 5 give levelToShow 4; the command marks 5
                // as viewed and screens for 4 and 5 are queued. If LastViewedLevelUp already
                // equals Level, levelToShow is greater than Level, so no command is sent and no
                // screen is queued.
                var levelToShow = factionProgression.LastViewedLevelUp + 1;
                var factionLevel = factionProgression.Level;

                if (levelToShow <= factionLevel)
                {
                    // The command is awaited before screens are queued; levelToShow and
                    // factionLevel were read into locals beforehand, so the loop uses the
                    // pre-command values.
                    yield return TasksUtils.WaitWithCoroutine(
                        _playerManager.ExecuteCommand(SetLastViewedLevelUpCommand.ForFaction(faction, factionLevel)));
                }

                for (int level = levelToShow; level <= factionLevel; level++)
                {
                    _rewardScreensQueue.ShowFactionLevelUp(progression, faction, level);
                }
            }
            
            // The account is handled like each faction, after all factions, so its screens are
            // queued behind theirs.
            var accountLevelToShow = progression.LastViewedLevelUp + 1;
            var accountLevel = progression.Level;

            if (accountLevelToShow <= accountLevel)
            {
                yield return TasksUtils.WaitWithCoroutine(
                    _playerManager.ExecuteCommand(SetLastViewedLevelUpCommand.ForAccount(progression.Level)));
            }
            
            for (int level = accountLevelToShow; level <= accountLevel; level++)
            {
                _rewardScreensQueue.ShowAccountLevelUp(progression, level);
            }
            
            // Listening is restored only if it has not been disabled meanwhile, because Subscribe
            // checks the flag.
            Subscribe();
            // Clearing the handle lets the next state change start a new scan.
            _showRewardsScreenProcess = null;
        }
    }
}
