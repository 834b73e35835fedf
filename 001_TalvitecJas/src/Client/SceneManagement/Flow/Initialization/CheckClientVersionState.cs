/*
 * Gates startup on the client version. It covers the screen with an input-blocking background
 * dialog, then either lets the pipeline advance or leaves a pop-up asking the user to update. The
 * check is skipped in the Simulation environment. Otherwise it uses per-platform entries from
 * EnvironmentSettings when there are any, and the global regex with a platform-chosen download
 * link when there are none. Every passing path calls GoToNextState; a failing path never does, so
 * the pipeline waits on this state while the pop-up's button opens the store link.
 */
using System;
using System.Text.RegularExpressions;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class CheckClientVersionState : InitializeApplicationStateBase
    {
        private readonly EnvironmentSettings _environmentSettings;
        /// <summary>
        /// Holds the action-button subscription made in CreateCheckVersionDialog; Exit unsubscribes
        /// it.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new();

        private GuiControllerPopUpDialog _dialogCheckVersion;
        private GuiControllersComponentContainer _backgroundDialog;

        public CheckClientVersionState(
            ApplicationContainer container,
            IInitializeApplicationPipeline pipeline,
            EnvironmentSettings environmentSettings
        ) : base(container, pipeline)
        {
            _environmentSettings = environmentSettings;
        }

        protected override InitializationResolution Handle()
        {
            // The background dialog is created before the environment check, so it exists on every
            // path, Simulation included, until Exit closes it.
            CreateBackgroundDialog();
            
            var editorSettings = GameSettings.Instance.GetCurrentEnvironment();
            if (editorSettings.environment == GameEnvironmentKind.Simulation)
            { 
                // The base Enter sees this value and advances the pipeline at once.
                return InitializationResolution.GoToNextState;
            }
            
            CheckClientVersion();
            // Wait leaves advancing to the check. It calls GoToNextState when the version passes
            // and never when it fails.
            return InitializationResolution.Wait;
        }

        public override void Exit()
        {
            base.Exit();

            CloseCheckVersionDialog();
            CloseBackgroundDialog();
            // Dropping the subscription after the dialogs close removes the handler that opens the
            // store link.
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleClickToStoreButton(string link)
        {
            Application.OpenURL(link);
        }

        private void CreateBackgroundDialog()
        {
            _backgroundDialog = Container.GuiManager.CreateDialog<GuiControllersComponentContainer, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.TornBackgroundDialog,
                ShowDialogOptions.ScreenOptionWithInputBlock,
                "commonUiResourceContext"
            );
        }
        
        private void CloseCheckVersionDialog()
        {
            GuiHelper.CloseDialog(ref _dialogCheckVersion);
        }
        
        private void CloseBackgroundDialog()
        {
            GuiHelper.CloseDialog(ref _backgroundDialog);
        }

        private void CheckClientVersion()
        {
            var platformSettings = _environmentSettings.platforms;

            // A null or empty platforms array means there are no per-platform rules, so the single
            // global regex in CheckWithFallback decides.
            if (platformSettings == null || platformSettings.Length == 0)
            {
                CheckWithFallback();
            }
            else
            {
                CheckClientVersionWithSeparatePlatformSettings(platformSettings);
            }
        }

        private void CheckClientVersionWithSeparatePlatformSettings(Platform[] platforms)
        {
            // The id comparison below is ordinal and ignores case, so an entry "android" matches
            // an id "Android".
            var currentPlatformId = ClientSettings.GetCurrentPlatformId();
            var currentClientVersion = ClientSettings.GetCurrentClientVersion();

            LogCompanion.Info(Log, "Current client version: " + currentClientVersion);

            Platform platformSettingsForCurrentPlatform = null;

            // Entries are scanned in order. The first one with the current platform id and either
            // a blank regex or a matching one lets the client pass. An entry with the right id but
            // a failing regex is remembered and the scan goes on, so with several such entries the
            // dialog uses the last one. Example: {Android, "^2\."} and {Android, "^3\."} with
            // version "1.4.0" both fail, and the second entry supplies the dialog text.
            foreach (var platform in platforms)
            {
                if (string.Equals(platform.platform, currentPlatformId, StringComparison.OrdinalIgnoreCase))
                {
                    platformSettingsForCurrentPlatform = platform;
                    if (string.IsNullOrWhiteSpace(platform.clientVersionRegex))
                    {
                        GoToNextState();
                        return;
                    }

                    // Regex.IsMatch matches anywhere in the string unless the pattern is anchored,
                    // so "1\.4" also matches "11.4.0".
                    if (Regex.IsMatch(currentClientVersion, platform.clientVersionRegex))
                    {
                        GoToNextState();
                        return;
                    }
                }
            }

            // Having no entry at all for this platform counts as no restriction.
            if (platformSettingsForCurrentPlatform == null)
            {
                GoToNextState();
                return;
            }

            // A blank title, message or button in the entry keeps the default localization key
            // from CheckVersionDialogOptions.
            var options = new CheckVersionDialogOptions();

            if (!string.IsNullOrWhiteSpace(platformSettingsForCurrentPlatform.title))
            {
                options.title = platformSettingsForCurrentPlatform.title;
            }

            if (!string.IsNullOrWhiteSpace(platformSettingsForCurrentPlatform.message))
            {
                options.message = platformSettingsForCurrentPlatform.message;
            }

            if (!string.IsNullOrWhiteSpace(platformSettingsForCurrentPlatform.button))
            {
                options.button = platformSettingsForCurrentPlatform.button;
            }

            // The link has no default and is copied as it is.
            options.link = platformSettingsForCurrentPlatform.link;
            CreateCheckVersionDialog(options);
        }

        private void CheckWithFallback()
        {
            // A blank global regex turns the check off entirely.
            var clientVersionRegex = _environmentSettings.clientVersionRegex;
            if (string.IsNullOrWhiteSpace(clientVersionRegex))
            {
                GoToNextState();
                return;
            }

            var clientVersion = ClientSettings.GetCurrentClientVersion();

            LogCompanion.Info(Log, "Current client version: " + clientVersion);

            if (Regex.IsMatch(clientVersion, clientVersionRegex))
            {
                GoToNextState();
                return;
            }

            // Создаем опции с ссылкой, зависящей от текущей платформы. Если runtime-платформа не распознана
            // (например в редакторе) -- то ссылку на Android сборку.
            var fallbackOptions = new CheckVersionDialogOptions
            {
                link = GetFallbackDownloadLink()
            };
            // The fallback dialog keeps the default title, message and button keys.
            CreateCheckVersionDialog(fallbackOptions);
        }

        private void CreateCheckVersionDialog(CheckVersionDialogOptions options)
        {
            _dialogCheckVersion = Container.GuiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.PopUpDialog,
                ShowDialogOptions.ScreenOptionWithInputBlock,
                "commonUiResourceContext"
            );

            // With AutoClose off, this state owns the dialog's lifetime and closes it in Exit.
            _dialogCheckVersion.AutoClose = false;
            // The three strings are passed as localization keys: either the defaults or the ones
            // taken from the platform entry.
            _dialogCheckVersion.SetupWithLocalizationKey(options.title, options.message, options.button);

            // Используем options из замыкания -- чтобы ссылка определилась ровно в момент создания диалога.
            // Когда клик случится -- мы откроем именно ту ссылку, к которой относится этот диалог.
            _subscribeAggregator.ListenEvent<GameEventArgs>(_dialogCheckVersion.OnActionButtonClicked,
                (_, _) => HandleClickToStoreButton(options.link));
        }

        /// <summary>
        /// Maps the runtime platform to one of three download links. Any other platform, the editor
        /// included, gets the Android link, the same value the Android case returns.
        /// </summary>
        private string GetFallbackDownloadLink()
        {
            var links = _environmentSettings.downloadLinks;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return links.ios;

                case RuntimePlatform.WindowsPlayer:
                    return links.windows;

                case RuntimePlatform.Android:
                    return links.android;

                default:
                    return links.android;
            }
        }
        
        /// <summary>
        /// Holds the dialog text as localization keys plus the store link. The global check uses
        /// the key defaults, and so do platform entries that leave a field blank.
        /// </summary>
        public class CheckVersionDialogOptions
        {
            public string link;
            public string title = "client_incompatible_title";
            public string message = "client_incompatible_message";
            public string button = "client_incompatible_button";
        }
    }
}
