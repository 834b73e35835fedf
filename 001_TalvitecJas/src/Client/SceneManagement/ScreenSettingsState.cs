/*
 * Runs the settings screen as an application state. CustomEnter opens the screen, fills it with
 * the languages, player settings and available resolutions, and subscribes every handler through
 * one SubscribeAggregator. CustomExit reverts a pending resolution change, closes the screen and
 * drops all subscriptions. Each handler writes the new value to the player settings, applies it to
 * the engine or sound service, updates the view, and reports old and new values through
 * ApplicationCallbacks.RaiseGameSettingChanged. Resolution changes work in two phases: the new
 * size is applied at once and a confirmation dialog opens; confirming stores it in the player
 * settings, and reverting restores the size captured before the change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.ScreenSettings;
using Talvitec.Jas.Meta.Model.SettingsConfig;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using SettingsConfig = Talvitec.Jas.Meta.Model.SettingsConfig;
using Talvitec.Jas.Client.Meta;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class ScreenSettingsState : BaseApplicationState
    {
        /// <summary>
        /// The injected fields are filled after construction, so the constructor uses none of them.
        /// </summary>
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly Applications.Managers.PlayerSettings.IManagerPlayerSettings _playerSettings;
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly ISoundService _soundService;
        [Inject] private readonly ContentHighlightService.IContentHighlightController _contentHighlight;
        [Inject] private readonly Meta.IPlayerManagerHighLevel _playerManager;

        /// <summary>
        /// Holds every subscription this state makes, including those on the confirmation dialog,
        /// so the single Unsubscribe in CustomExit removes them all.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private GuiControllerSettingsScreen _screen;
        /// <summary>
        /// Maps each translated language name shown on screen back to its language; language clicks
        /// carry the shown name.
        /// </summary>
        private Dictionary<string, SystemLanguage> _languagesNames;
        private readonly System.Lazy<StringBuilder> _stringBuilder = new System.Lazy<StringBuilder>();
        /// <summary>
        /// Screen.resolutions can list one size several times with different refresh rates; the set
        /// keeps each width and height pair once.
        /// </summary>
        private readonly HashSet<Vector2Int> _resolutions = new HashSet<Vector2Int>();
        /// <summary>
        /// The window size captured just before a pending change, restored by RevertResolution.
        /// </summary>
        private Vector2Int _previousResolution;
        /// <summary>
        /// Non-null only while a resolution change waits for confirm or revert;
        /// HandleResolutionChange and CustomExit check it.
        /// </summary>
        private GuiControllerConfirmationSettingsDialog _confirmationDialog;
        /// <summary>
        /// The size last requested through the dropdown, used on confirm when running in the
        /// editor.
        /// </summary>
        private Vector2Int _lastSelectedResolution;

        public ScreenSettingsState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : 
            base(blackboard, analyticsClient)
        {
            // Filled once per state instance, so the list is not re-read on each enter.
            foreach (var resolution in Screen.resolutions.Select(resolution => new Vector2Int(resolution.width, resolution.height)))
            {
                _resolutions.Add(resolution);
            }
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            _screen = _guiManager.CreateDialog<GuiControllerSettingsScreen, GuiComponentedView,
                Core.Components.ModelsComponentContainer>(UI.GuiMap.SettingsScreen,
                ShowDialogOptions.ScreenOptionWithInputBlock, "commonUiResourceContext");

            // ToDictionary throws on duplicate keys, so two available languages must not share a
            // translated name.
            _languagesNames = GameSettings.Instance.AvailableLanguages
                .ToDictionary(x => _localization.GetTranslateLanguage(x), x => x);
            var activeLanguage = _localization.GetTranslateLanguage(_localization.CurrentLang.Value);

            _screen.SetLanguages(_languagesNames.Keys, activeLanguage);
            _screen.SetFullScreen(_playerSettings.IsFullScreen);
            _screen.SetSensitivity(_playerSettings.Sensitivity);
            _screen.SetVolume(_playerSettings.SoundVolume);
            _screen.SetResolutions(_resolutions);
            // The selection comes from the actual window size, not from the stored
            // ScreenResolution setting.
            _screen.SelectResolution(new Vector2Int(Screen.width, Screen.height));

            // Called once here for the initial state and again on every menu tab change through
            // the subscription below.
            UpdateBackButtonHighlight();

            _subscribeAggregator.ListenEvent(_screen.OnVolumeChanged, HandleVolumeChange);
            _subscribeAggregator.ListenEvent(_screen.OnResolutionChanged, HandleResolutionChange);
            _subscribeAggregator.ListenEvent(_screen.OnFullScreenToggleClick, HandleFullScreenToggleClicked);
            _subscribeAggregator.ListenEvent(_screen.OnSensitivityChanged, HandleSensitivityChange);
            _subscribeAggregator.ListenEvent(_screen.OnLanguageClicked, HandleLanguageClick);
            _subscribeAggregator.ListenEvent(_screen.OnResetButtonClicked, HandleResetClick);
            _subscribeAggregator.ListenEvent(_screen.OnGdprButtonClicked, HandleGdprButtonClick);
            _subscribeAggregator.ListenEvent(_screen.OnClickBack, HandleClickBack);
            _subscribeAggregator.ListenEvent(_screen.OnDeleteAccountClicked, HandleDeleteAccount);

            _subscribeAggregator.ListenEvent(_contentHighlight.MenuTab.OnValueChanged, UpdateBackButtonHighlight);
        }

        protected override void CustomExit()
        {
            base.CustomExit();

            // Leaving while a change is unconfirmed acts as a revert. This has to run before the
            // screen is closed and nulled, because RevertResolution calls
            // _screen.SelectResolution.
            if (_confirmationDialog != null)
            {
                RevertResolution();
            }
            
            _screen?.Close();
            _screen = null;

            // Also removes the handlers on any confirmation dialog, which RevertResolution has
            // already closed above.
            _subscribeAggregator.Unsubscribe();
        }
        
        private void HandleClickBack(object sender, GameEventArgs args)
        {
            ChangeState<MainScreenState>();
        }

        private void HandleVolumeChange(object sender, GameEventSimpleArg<float> args)
        {
            var newValue = args.Value;
            var oldValue = _playerSettings.SoundVolume;
            // The stored value, the sound service and the view are updated in turn, then the
            // change is reported with the value read before the write.
            _playerSettings.SoundVolume = newValue;
            _soundService.SetVolume(newValue);
            _screen.SetVolume(newValue);
            RaiseSoundVolumeChanged(oldValue, newValue);
        }

        private void HandleFullScreenToggleClicked(object sender, GameEventArgs args)
        {
            var oldValue = _playerSettings.IsFullScreen;
            // Flips the stored flag rather than reading Screen.fullScreen, so the setting and the
            // engine are kept in step from the setting's side.
            var isFullScreen = !oldValue;
            _playerSettings.IsFullScreen = isFullScreen;
            Screen.fullScreen = isFullScreen;
            _screen.SetFullScreen(isFullScreen);
            RaiseFullScreenChanged(oldValue, isFullScreen);
        }

        private void HandleSensitivityChange(object sender, GameEventSimpleArg<float> args)
        {
            var oldValue = _playerSettings.Sensitivity;
            var value = args.Value;
            _playerSettings.Sensitivity = value;
            _screen.SetSensitivity(value);
            RaiseSensitivityChanged(oldValue, value);
        }

        private void HandleResolutionChange(object sender, GameEventSimpleArg<Vector2Int> args)
        {
            if (_confirmationDialog != null)
            {
                return; // dialog is already opened
            }
            
            var isFullScreen = _playerSettings.IsFullScreen;
            // Captured from the real window before the new size is applied, so revert returns to
            // what was shown, not to the stored setting.
            _previousResolution = new Vector2Int(Screen.width, Screen.height);
            var width = args.Value.x;
            var height = args.Value.y;
            // Applied at once so the player sees the new size while deciding; only
            // HandleConfirmResolution writes it to the player settings.
            Screen.SetResolution(width, height, isFullScreen);
            _lastSelectedResolution = new Vector2Int(width, height);
            _confirmationDialog = _guiManager.CreateDialog<GuiControllerConfirmationSettingsDialog, GuiComponentedView,
                Core.Components.ModelsComponentContainer>(UI.GuiMap.SettingsConfirmScreen,
                ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");
            // Registered through the aggregator so CustomExit's cleanup covers them;
            // CloseConfirmationDialog also removes them one by one.
            _subscribeAggregator.ListenEvent(_confirmationDialog.OnRevert, HandleRevertResolution);
            _subscribeAggregator.ListenEvent(_confirmationDialog.OnConfirm, HandleConfirmResolution);
        }

        private void HandleConfirmResolution(object sender, GameEventArgs args)
        {
            // Outside the editor the stored value is the size the engine actually applied, which
            // can differ from the requested one.
            var width = Screen.width;
            var height = Screen.height;

            // Đoán có exception trên Unity editor.
            // Tạm thời theo debug để không confuse. Build thì ok
            if (Application.isEditor)
            {
                width = _lastSelectedResolution.x;
                height = _lastSelectedResolution.y;
            }
            
            var newValue = new Vector2Int(width, height);
            _screen.SelectResolution(newValue);
            // The only place a dropdown choice is written to ScreenResolution; the change is
            // reported against the size captured when the dialog opened.
            _playerSettings.ScreenResolution = newValue;
            RaiseResolutionChanged(_previousResolution, newValue);
            
            CloseConfirmationDialog();
        }

        private void HandleRevertResolution(object sender, GameEventArgs args)
        {
            RevertResolution();
        }

        private void RevertResolution()
        {
            var isFullScreen = _playerSettings.IsFullScreen;
            // The stored ScreenResolution is not touched here, since an unconfirmed change never
            // wrote it.
            Screen.SetResolution(_previousResolution.x, _previousResolution.y, isFullScreen);
            _screen.SelectResolution(_previousResolution);
            
            CloseConfirmationDialog();
        }

        private void CloseConfirmationDialog()
        {
            // Returns early, so a second call after the dialog is gone does nothing.
            if (_confirmationDialog == null)
            {
                return;
            }
            
            // Handlers are removed before Close so the closing dialog cannot call back into this
            // state.
            _subscribeAggregator.UnsubscribeEvent(_confirmationDialog.OnRevert, HandleRevertResolution);
            _subscribeAggregator.UnsubscribeEvent(_confirmationDialog.OnConfirm, HandleConfirmResolution);

            _confirmationDialog.Close();
            _confirmationDialog = null;
        }

        /// <summary>
        /// Resets sound volume, sensitivity, full screen and resolution to their defaults, raising
        /// one change event for each even when the value was already the default. The full-screen
        /// default reaches the engine through the third argument of Screen.SetResolution. The reset
        /// resolution is written straight to the settings without a confirmation dialog.
        /// </summary>
        private void HandleResetClick(object sender, GameEventArgs args)
        {
            var oldSoundValue = _playerSettings.SoundVolume;
            var newSoundValue = _playerSettings.DefaultSoundVolume;
            _playerSettings.SoundVolume = newSoundValue;
            _soundService.SetVolume(newSoundValue);
            _screen.SetVolume(newSoundValue);
            RaiseSoundVolumeChanged(oldSoundValue, newSoundValue);
         
            var oldSensitivityValue = _playerSettings.Sensitivity;
            var newSensitivityValue = _playerSettings.DefaultSensitivity;
            _playerSettings.Sensitivity = newSensitivityValue;
            _screen.SetSensitivity(newSensitivityValue);
            RaiseSensitivityChanged(oldSensitivityValue, newSensitivityValue);

            var oldFullScreenValue = _playerSettings.IsFullScreen;
            var newFullScreenValue = _playerSettings.DefaultFullScreen;
            _playerSettings.IsFullScreen = newFullScreenValue;
            _screen.SetFullScreen(newFullScreenValue);
            RaiseFullScreenChanged(oldFullScreenValue, newFullScreenValue);

            var previousResolution = new Vector2Int(Screen.width, Screen.height);
            var resetResolution = _playerSettings.DefaultScreenResolution;
            Screen.SetResolution(resetResolution.x, resetResolution.y, newFullScreenValue);
            _playerSettings.ScreenResolution = resetResolution;
            _screen.SelectResolution(resetResolution);
            RaiseResolutionChanged(previousResolution, resetResolution);
        }

        private void HandleLanguageClick(object sender, GameEventSimpleArg<string> args)
        {
            var lang = args.Value;

            var oldValue = _localization.CurrentLang.Value;
            // The indexer throws if the name is not a key, so the clicked name must be one of
            // those passed to SetLanguages.
            var newValue = _languagesNames[lang];
            _localization.SetCurrentLang(newValue);
            // Switches to this same state type; the change event is raised after that call, using
            // the values read before it.
            ChangeState<ScreenSettingsState>();

            RaiseLanguageChanged(oldValue, newValue);
        }

        private void HandleGdprButtonClick(object sender, GameEventArgs args)
        {
            Application.OpenURL(GameSettings.Instance.GdprLink);
        }

        private void HandleDeleteAccount(object sender, GameEventArgs args)
        {
            var settings = GameSettings.Instance;
            
            // Prefers the deletion address from the player's config settings and falls back to the
            // one in GameSettings when the key is absent.
            var emailValue = _playerManager.Config().Settings.Find(SettingsConfig.SettingsKeys.EmailForAccountDeletion);
            var adminEmail = emailValue.Map(x => x.AsString()).GetOrElse(settings.EmailForAccountDeletion);

            var subject = UrlUtils.EscapeURL("Account deletion");
            // The body carries the filled player info, escaped so it can sit in the mailto query.
            var body = UrlUtils.EscapeURL(PlayerInfoUtils.FillPlayerInfo(_playerManager.PlayerState).ToString());
            
            Application.OpenURL($"mailto:{adminEmail}?subject={subject}&body={body}");
        }

        private void UpdateBackButtonHighlight()
        {
            var mainMenuTab = _contentHighlight.MenuTab.Value;
            
            // The flag is true when no tab is marked or the marked tab is Settings, and its
            // negation is passed on: the back button is highlighted only when some other tab is
            // marked.
            var isBackButtonHighlighted = !mainMenuTab.HasValue || mainMenuTab.Is(LobbyMenuTab.Settings);
            _screen.NavigationWidget.SetBackButtonHighlight(!isBackButtonHighlighted);
        }
        
        /// <summary>
        /// These helpers fix the analytics key for each setting; booleans and floats are passed as
        /// they are, languages as their names.
        /// </summary>
        private static void RaiseSoundVolumeChanged(float oldValue, float value)
        {
            ApplicationCallbacks.RaiseGameSettingChanged("sound_volume", oldValue, value);
        }

        private static void RaiseSensitivityChanged(float oldValue, float newValue)
        {
            ApplicationCallbacks.RaiseGameSettingChanged("sensitivity", oldValue, newValue);
        }

        private static void RaiseFullScreenChanged(bool oldValue, bool newValue)
        {
            ApplicationCallbacks.RaiseGameSettingChanged("full_screen", oldValue, newValue);
        }

        private static void RaiseLanguageChanged(SystemLanguage oldLang, SystemLanguage newLang)
        {
            ApplicationCallbacks.RaiseGameSettingChanged("language", oldLang.ToString(), newLang.ToString());
        }

        private static void RaiseResolutionChanged(Vector2Int oldResolution, Vector2Int newResolution)
        {
            // Sizes are sent as width x height, so 1920 by 1080 becomes "1920x1080".
            ApplicationCallbacks.RaiseGameSettingChanged(
                "screen_resolution",
                $"{oldResolution.x}x{oldResolution.y}",
                $"{newResolution.x}x{newResolution.y}"
            );
        }
    }
}
