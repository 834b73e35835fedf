/*
 * Tracks whether the core tutorial is finished using two records: a step mark in the player's
 * meta-server state and a local boolean stored under TutorialCompletedKey. IsCoreTutorialCompleted
 * checks the server mark first, then the local flag. When only the local flag is set, it re-sends
 * the completion command so the server catches up. MarkCoreTutorialAsCompleted writes both
 * records. When player settings report a player change, the local flag is deleted so it does not
 * carry over to the next player; Dispose removes that subscription.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model.Tutorial;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public class CoreTutorialController : ICoreTutorialController, IDisposable
    {
        private const string TutorialCompletedKey = "tutorialCompletedKey";
        private const string CoreTutorialCompletedMarkOnMetaServer = "core.tutorial_completed";

        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly IMetaTutorialStateStorage _stateStorage;
        private readonly IManagerPlayerSettings _playerSettings;

        public CoreTutorialController(IPlayerManagerHighLevel playerManager, IManagerPlayerSettings playerSettings)
        {
            _playerManager = playerManager;
            _playerSettings = playerSettings;
            // The subscription keeps this controller reachable from _playerSettings until Dispose
            // is called.
            _playerSettings.OnPlayerChanged += ClearTutorialCache;
        }

        public bool IsCoreTutorialCompleted()
        {
            if (_playerManager.PlayerState.Tutorial.IsTutorialStepCompleted(CoreTutorialCompletedMarkOnMetaServer))
                return true;

            if (PrefsUtils.GetBool(TutorialCompletedKey, false))
            {
                // The command is re-sent on every call that finds the local flag set but the
                // server mark missing.
                MarkCoreTutorialAsCompletedOnMetaServer();
                return true;
            }

            return false;
        }

        public void MarkCoreTutorialAsCompleted()
        {
            PrefsUtils.SetBool(TutorialCompletedKey, true);
            MarkCoreTutorialAsCompletedOnMetaServer();
        }

        public void Dispose()
        {
            _playerSettings.OnPlayerChanged -= ClearTutorialCache;
        }

        private void MarkCoreTutorialAsCompletedOnMetaServer()
        {
            _playerManager.ExecuteCommand(new TutorialStepMarkAsCompletedCommand
            {
                steps = new[] { CoreTutorialCompletedMarkOnMetaServer },
            }, false, false);
        }

        private void ClearTutorialCache()
        {
            // Deletes the key directly through PlayerPrefs under the same key name that PrefsUtils
            // reads and writes.
            PlayerPrefs.DeleteKey(TutorialCompletedKey);
        }
    }
}
