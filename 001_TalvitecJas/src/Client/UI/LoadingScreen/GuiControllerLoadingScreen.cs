/*
 * Controller for the loading screen. It binds a progress value, its percent text and a localized
 * game-mode label. Progress is reset to 0 on init and updated by callers through SetProgress.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.LoadingScreen
{
    public class GuiControllerLoadingScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject]
        private readonly ILocalizationManager _localization;
        
        private ModelComponentFloat _progress;
        private ModelComponentText _progressText;
        private ModelComponentText _gameMode;

        protected override void CustomInit()
        {
            base.CustomInit();

            _progress = ViewModel.Registry<ModelComponentFloat>("progress");
            _progressText = ViewModel.Registry<ModelComponentText>("progressText");
            _gameMode = ViewModel.Registry<ModelComponentText>("gameMode");

            // The view starts at 0% before any progress is reported.
            SetProgress(0);
        }

        public void SetProgress(float progress)
        {
            _progress.Value.Value = progress;
            // The percent is truncated, not rounded: 0.456 shows "45" and 0.999 shows "99".
            _progressText.Text.Value = ((int)(100 * progress)).ToString();
        }

        public void SetGameMode(GameMode mode)
        {
            // The localized mode name is passed as an argument to the "loading_screen_game_mode"
            // text.
            _gameMode.Text.Value = _localization.GetTranslate("loading_screen_game_mode", _localization.GetGameModeName(mode));
        }
    }
}
