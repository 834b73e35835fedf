/*
 * Authorizes the player during application start-up. It collects the player's auth factors, runs
 * the auth task and waits on it from the coroutine, then copies the player's id and name into
 * settings. The id goes to the singular controller, the analytics client and debug info, and the
 * player manager is handed to the auth factor manager. The step ends by yielding the date time
 * provider's initialization. Any failure shows a generic error dialog after the base error
 * handling.
 */
using System;
using System.Collections;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class AuthorizePlayerState : InitializeAsyncApplicationStateBase
    {
        /// <summary>
        /// These three are filled by field injection, which happens after the constructor runs, so
        /// they cannot be used inside it. The others arrive as constructor arguments.
        /// </summary>
        [Inject]
        private readonly IGuiManager _guiManager;

        [Inject]
        private readonly IAnalyticsClient _analytics;

        [Inject]
        private readonly IDebugInfoManager _debugInfo;

        private readonly IManagerPlayerSettings _playerSettings;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly ISingularController _singularController;
        private readonly DateTimeProvider _dateTimeProvider;
        private readonly IAuthFactorManager _authFactorManager;

        public AuthorizePlayerState(
            ApplicationContainer container,
            IInitializeApplicationPipeline pipeline,
            IManagerPlayerSettings playerSettings,
            IPlayerManagerHighLevel playerManager,
            ISingularController singularController,
            DateTimeProvider dateTimeProvider,
            IAuthFactorManager authFactorManager
        )
            : base(container, pipeline)
        {
            _playerSettings = playerSettings;
            _playerManager = playerManager;
            _singularController = singularController;
            _dateTimeProvider = dateTimeProvider;
            _authFactorManager = authFactorManager;
        }

        protected override IEnumerator InitializationProcess()
        {
            var authFactors = _authFactorManager.GetPlayerAuthFactors();
            var authTask = _playerManager.Auth(authFactors, false);
            
            // Nothing below runs until the auth task completes, so reading Result afterwards does
            // not block the frame.
            yield return authTask.WaitWithCoroutine();

            var player = authTask.Result;

            // Settings receive the player's id and name before anything else uses the player.
            _playerSettings.Id = player.Id.Value;
            _playerSettings.NickName = player.Name;
            
            Log.Debug(
                $"Player authorized (player_name=`{player.Name}`; player_id=`{player.Id.Value}`)"
            );

            _singularController.SetUserId(player.Id.Value);

            // The player manager is handed over only after authorization has produced a player.
            _authFactorManager.SetPlayerManager(_playerManager);

            SetPlayerAnalyticsProps(player);
            SetDebugInfo(player);

            // Yielded as the last step, so this initialization is part of the state's process
            // rather than started in the background.
            yield return _dateTimeProvider.Initialize();
        }

        private void SetPlayerAnalyticsProps(JasPlayer player)
        {
            _analytics.SetPlayerId(player.Id);
            _analytics.SetPlayerBattlesCount(player.BattlesCount);
        }

        private void SetDebugInfo(JasPlayer player)
        {
            _debugInfo.SetPlayerId(player.Id);
        }

        protected override void OnError(Exception exception)
        {
            // The base handling runs first. The dialog is then registered as a processor, using
            // localization keys for its title, text and button and passing null as the last
            // argument.
            base.OnError(exception);
            ProcessAggregator.RegisterIEnumerateProcessor(
                _guiManager.ShowErrorDialog(
                    "error_dialog_title",
                    "error_dialog_description",
                    "error_dialog_accept",
                    null
                )
            );
        }
    }
}
