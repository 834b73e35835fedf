/*
 * Tutorial-based lock rule keyed by the content enum member's name. Content is unlocked if the
 * tutorial is finished, the matching step is completed in player state, the feature is in the
 * in-memory cache, or client storage marks it unlocked. In that last case the step is also sent to
 * the server and cached. Unlock records a still-locked feature on the server, in the cache and in
 * client storage, and UnlockAll does this for each entry in the game settings' locked content
 * list.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.LockedContentService
{
    public class TutorialLockedContentManager : ITutorialLockedContentManager, ILockedContentManager
    {
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly IMetaApi _metaApi;
        private readonly IMetaTutorialStateStorage _stateStorageOnClient;
        /// <summary>
        /// Features already sent to the server by this instance, so later checks skip the storage
        /// lookup and do not resend the command.
        /// </summary>
        private readonly HashSet<string> _unlockedContentCache = new HashSet<string>();
        
        private static readonly ILog Log = LogManager.CreateLog<TutorialLockedContentManager>();

        public TutorialLockedContentManager(IPlayerManagerHighLevel playerManager, 
                                            IMetaApi metaApi,
                                            IMetaTutorialStateStorage stateStorageOnClient)
        {
            _playerManager = playerManager;
            _metaApi = metaApi;
            _stateStorageOnClient = stateStorageOnClient;
        }

        public bool IsUnlocked(LockableContent content)
        {
            return IsFeatureUnlocked(content.ToString());
        }

        public void Unlock(LockableContent content)
        {
            UnlockFeature(content.ToString());
        }

        public void UnlockAll()
        {
            foreach (LockableContent lockableContent in GameSettings.Instance.LockedContent) {
                Unlock(lockableContent);
            }
        }

        private bool IsFeatureUnlocked(string feature)
        {
            TutorialProgressManager tutorialManager = _playerManager.PlayerState.Tutorial;
            if (tutorialManager.IsFinished) {
                return true;
            }

            if (tutorialManager.IsTutorialStepCompleted(feature)) {
                return true;
            }

            // The cache is checked after the player-state checks and before client storage.
            if (_unlockedContentCache.Contains(feature)) {
                return true;
            }

            if (!_stateStorageOnClient.IsFeatureUnlocked(feature)) {
                return false;
            }

            // Client storage says unlocked but player state does not yet, so the step is sent to
            // the server; the cache then stops repeats.
            UnlockFeatureOnServer(feature);
            
            return true;
        }

        private void UnlockFeature(string feature)
        {
            // This check can itself send the server command when client storage already has the
            // feature, and in that case it returns before the storage write.
            var isUnlockedAlready = IsFeatureUnlocked(feature);
            if (isUnlockedAlready) {
                return;
            }

            UnlockFeatureOnServer(feature);
            
            _stateStorageOnClient.MarkFeatureAsUnlocked(feature);
            Log.Debug($"Meta feature `{feature}` unlocked!");
        }

        private void UnlockFeatureOnServer(string feature)
        {
            _metaApi.ExecuteCommand(new TutorialStepMarkAsCompletedCommand { 
                steps = new[] { feature }
            }, null);

            // The feature is cached right after the command is issued, whatever the command's
            // outcome.
            _unlockedContentCache.Add(feature);
        }
    }
}
