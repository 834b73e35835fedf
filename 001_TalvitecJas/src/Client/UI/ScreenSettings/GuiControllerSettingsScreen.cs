/*
 * Shows the settings screen and reports user edits (volume, sensitivity, resolution, fullscreen,
 * language, reset, GDPR, delete account, back) as events; listeners apply those changes and push
 * current values back through the public setters. CustomInit registers every named view component
 * and must run before any setter. Most components go directly on ViewModel, but the buttons and
 * the navigation widget go through an inner controller built on the same model. Graphics quality
 * is handled here: it is read from and written to GameQualityManager, with three toggles and three
 * mirrored bool flags kept in step. A never-ending per-frame coroutine copies the social network's
 * authentication state into the Google Play connected flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.SocialNetwork;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Meta.Model.Rewards;
using UnityEngine;
using Zenject;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.ScreenSettings
{
    public sealed class GuiControllerSettingsScreen : GuiControllerShooterBase<ModelsComponentContainer>, INeedInjection
    {
        public GameEvent<GameEventSimpleArg<float>> OnVolumeChanged { get; } = new GameEvent<GameEventSimpleArg<float>>();
        public GameEvent<GameEventSimpleArg<Vector2Int>> OnResolutionChanged { get; } = new GameEvent<GameEventSimpleArg<Vector2Int>>();
        public GameEvent<GameEventArgs> OnFullScreenToggleClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventSimpleArg<float>> OnSensitivityChanged { get; } = new GameEvent<GameEventSimpleArg<float>>();
        public GameEvent<GameEventSimpleArg<string>> OnLanguageClicked { get; } = new GameEvent<GameEventSimpleArg<string>>();
        public GameEvent<GameEventArgs> OnResetButtonClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnGdprButtonClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickBack { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnDeleteAccountClicked { get; } = new GameEvent<GameEventArgs>();
        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }

        [Inject] private readonly ISocialNetworkManager _iSocialNetworkManager;

        private ModelComponentInputSlider _sensitivityComponent;
        private ModelComponentInputSlider _soundVolumeComponent;
        private ModelComponentText _sensitivityTextComponent;
        private ModelComponentText _soundVolumeTextComponent;
        private ModelComponentClicked _fullScreenButtonClicked;
        private ModelComponentBool _enabledFullScreenComponent;
        private ModelComponentDropdown _screenResolutionDropdown;
        private ModelComponentDropdown _languagesDropdown;
        private ModelComponentClicked _googlePlayServiceClicked;
        private ModelComponentBool _googlePlayConnected;
        private ModelToggleInputComponent _qualityLow;
        private ModelToggleInputComponent _qualityMid;
        private ModelToggleInputComponent _qualityHigh;
        private ModelComponentBool _qualityLowBool;
        private ModelComponentBool _qualityMidBool;
        private ModelComponentBool _qualityHighBool;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The inner controller shares ViewModel; reset, GDPR and navigation are
            // GuiComponent-style pieces and are registered through it rather than on the model
            // directly.
            var innerController = this.CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            
            _screenResolutionDropdown = ViewModel.RegistryComponent<ModelComponentDropdown>("resolutionDropDown", new ModelComponentDropdown());
            // Dropdown text changes arrive as "WxH" strings and are parsed in
            // HandleChangeResolution.
            SubscribeAggregator.ListenEvent(_screenResolutionDropdown.Text, HandleChangeResolution);

            _languagesDropdown = ViewModel.RegistryComponent<ModelComponentDropdown>("languageDropdown", new ModelComponentDropdown());
            SubscribeAggregator.ListenEvent(_languagesDropdown.Text, HandleLanguageChange);

            _enabledFullScreenComponent = ViewModel.RegistryComponent<ModelComponentBool>("fullScreenToggle", new ModelComponentBool());
            _fullScreenButtonClicked = ViewModel.RegistryComponent<ModelComponentClicked>("fullScreenToggleButton", new ModelComponentClicked());
            SubscribeAggregator.Redispatch(_fullScreenButtonClicked.OnEvent, OnFullScreenToggleClick);

            _sensitivityComponent = ViewModel.RegistryComponent<ModelComponentInputSlider>("sensitivityComponent", new ModelComponentInputSlider());
            _sensitivityTextComponent = ViewModel.RegistryComponent<ModelComponentText>("sensitivityText", new ModelComponentText());
            SubscribeAggregator.Redispatch(_sensitivityComponent.OnChangeValue, OnSensitivityChanged);

            _soundVolumeComponent = ViewModel.RegistryComponent<ModelComponentInputSlider>("volumeValueComponent", new ModelComponentInputSlider());
            _soundVolumeTextComponent = ViewModel.RegistryComponent<ModelComponentText>("volumeValueText", new ModelComponentText());
            SubscribeAggregator.Redispatch(_soundVolumeComponent.OnChangeValue, OnVolumeChanged);

            var resetButton = innerController.RegistryComponent<GuiComponentButton>("resetButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(resetButton.OnClick, OnResetButtonClicked);

            var gdprButton = innerController.RegistryComponent<GuiComponentButton>("gdprButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(gdprButton.OnClick, OnGdprButtonClicked);
            // The delete account click is forwarded straight from the model's Clicked helper; no
            // field keeps the component.
            SubscribeAggregator.Redispatch(ViewModel.Clicked("deleteAccountButton"), OnDeleteAccountClicked);

            _googlePlayServiceClicked = ViewModel.RegistryComponent<ModelComponentClicked>("googlePlayServiceButton", new ModelComponentClicked());
            // Unlike the other buttons, this click is handled here rather than re-exposed as an
            // event.
            SubscribeAggregator.ListenEvent(_googlePlayServiceClicked.OnEvent, OnGooglePlayButtonClicked);
            _googlePlayConnected = ViewModel.RegistryComponent("googlePlayConnected", new ModelComponentBool());

            _qualityLow = ViewModel.RegistryComponent("qualityLow", new ModelToggleInputComponent());
            SubscribeAggregator.ListenEvent(_qualityLow.IntentToggleChanged, HandleSetQualityLevel);
            _qualityLowBool = ViewModel.RegistryComponent("qualityLowBool", new ModelComponentBool());

            _qualityMid = ViewModel.RegistryComponent("qualityMid", new ModelToggleInputComponent());
            SubscribeAggregator.ListenEvent(_qualityMid.IntentToggleChanged, HandleSetQualityLevel);
            _qualityMidBool = ViewModel.RegistryComponent("qualityMidBool", new ModelComponentBool());

            _qualityHigh = ViewModel.RegistryComponent("qualityHigh", new ModelToggleInputComponent());
            SubscribeAggregator.ListenEvent(_qualityHigh.IntentToggleChanged, HandleSetQualityLevel);
            _qualityHighBool = ViewModel.RegistryComponent("qualityHighBool", new ModelComponentBool());

            NavigationWidget = innerController.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            NavigationWidget.SetScreenName("lobby_menu_control_settings");
            SubscribeAggregator.Redispatch(NavigationWidget.OnClickBack, OnClickBack);
            
            // Has to follow the quality component registrations above, since it writes into them.
            SetStartQualityLevel();
            // The coroutine polls authentication every frame for as long as the processor runs it.
            aib.RegisterIEnumerateProcessor(Update());
        }

        /// <summary>
        /// Levels 0, 1 and 2 map to low, mid and high; any other value leaves all three toggles and
        /// flags off.
        /// </summary>
        private void SetStartQualityLevel()
        {
            var qualityLevel = GameQualityManager.GetQualityLevel();
            _qualityLow.Value.Value = qualityLevel == 0;
            _qualityMid.Value.Value = qualityLevel == 1;
            _qualityHigh.Value.Value = qualityLevel == 2;
            UpdateBoolQuality(qualityLevel);
        }

        /// <summary>
        /// Only a toggle switching on matters, so switching from mid to high acts on high's "on"
        /// event and ignores mid's "off". The sender's model is compared by reference, and anything
        /// that is neither mid nor high counts as low (level 0).
        /// </summary>
        private void HandleSetQualityLevel(object sender, GameEventSimpleArg<bool> args)
        {
            if (!args.Value)
                return;
            var qualityModelComponent = ((GuiViewComponentToggle)sender).Model;
            var qualityLevel = 0;
            if (qualityModelComponent == _qualityMid)
                qualityLevel = 1;
            else if (qualityModelComponent == _qualityHigh)
                qualityLevel = 2;
            // The view flags update before the level is stored, so the screen reflects the choice
            // right away.
            UpdateBoolQuality(qualityLevel);

            GameQualityManager.SetQualityLevel(qualityLevel);
        }
        
        private void UpdateBoolQuality(int level)
        {
            _qualityLowBool.Value.Value = level == 0;
            _qualityMidBool.Value.Value = level == 1;
            _qualityHighBool.Value.Value = level == 2;
        }
        
        /// <summary>
        /// Replaces the whole option list, then selects current; current is not checked against
        /// languages.
        /// </summary>
        public void SetLanguages(IEnumerable<string> languages, string current)
        {
            _languagesDropdown.Options.Clear();
            foreach (var language in languages)
            {
                _languagesDropdown.Options.Add(language);
            }
            _languagesDropdown.Text.Value = current;
        }
        
        public void SetFullScreen(bool isFullScreen)
        {
            _enabledFullScreenComponent.Value.Value = isFullScreen;
        }
        
        public void SetVolume(float volume)
        {
            _soundVolumeComponent.Value.Value = volume;
            // The label shows a whole percentage, e.g. 0.756 → 75.6 → "76".
            _soundVolumeTextComponent.Text.Value = Mathf.RoundToInt(volume * 100).ToString();
        }
        
        public void SetSensitivity(float sensitivity)
        {
            _sensitivityComponent.Value.Value = sensitivity;
            // One decimal with the invariant culture, so the separator is always '.', e.g. 2.37 →
            // "2.4".
            _sensitivityTextComponent.Text.Value = Math.Round(sensitivity, 1).ToString(CultureInfo.InvariantCulture);
        }
        
        public void SetResolutions(IEnumerable<Vector2Int> resolutions)
        {
            _screenResolutionDropdown.Options.Clear();
            // Uses the same "WxH" format as SelectResolution and HandleChangeResolution, e.g.
            // (1920, 1080) → "1920x1080".
            _screenResolutionDropdown.Options.AddRange(resolutions.Select(resolution => $"{resolution.x}x{resolution.y}"));
        }
        
        public void SelectResolution(Vector2Int current)
        {
            _screenResolutionDropdown.Text.Value = $"{current.x}x{current.y}";
        }
        
        /// <summary>
        /// Splits on 'x' and parses both halves, e.g. "1280x720" → (1280, 720); text not in that
        /// form makes int.Parse or the index throw before any event is sent.
        /// </summary>
        private void HandleChangeResolution(object sender, GenericEventArg<string> args)
        {
            var parsed = args.Value.Split('x');
            var x = int.Parse(parsed[0]);
            var y = int.Parse(parsed[1]);
            var result = new Vector2Int(x, y);
            OnResolutionChanged.Dispatch(this, result);
        }
        
        private void HandleLanguageChange(object sender, GenericEventArg<string> args)
        {
            // The dropdown's raw text is passed through as the language value.
            OnLanguageClicked?.Dispatch(this, args.Value);
        }

        private void OnGooglePlayButtonClicked(object sender, GameEventArgs args)
        {
            _iSocialNetworkManager.Authenticate(false);
        }

        /// <summary>
        /// Loops forever with yield null, refreshing the flag once per tick; a change in
        /// authentication shows up on the next tick.
        /// </summary>
        private IEnumerator Update()
        {
            while (true)
            {
                _googlePlayConnected.Value.Value = _iSocialNetworkManager.IsAuthenticated;
                yield return null;
            }
        }
    }
}
