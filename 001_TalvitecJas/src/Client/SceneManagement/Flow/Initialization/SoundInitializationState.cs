/*
 * Startup step that applies the saved sound volume from player settings to the sound service.
 */
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class SoundInitializationState : InitializeApplicationStateBase
    {
        private readonly IManagerPlayerSettings _playerSettings;
        private readonly ISoundService _soundService;


        /// <summary>
        /// Both services arrive through the constructor, so they are set before Handle runs.
        /// </summary>
        public SoundInitializationState(ApplicationContainer container, IInitializeApplicationPipeline pipeline,IManagerPlayerSettings playerSettings,  ISoundService soundService) : base(container, pipeline)
        {
            _playerSettings = playerSettings;
            _soundService = soundService;
        }

        protected override InitializationResolution Handle()
        {
            // Read once at startup so sound plays at the player's chosen level from the start;
            // later changes are not tracked by this step.
            var volume = _playerSettings.SoundVolume;
            _soundService.SetVolume(volume);
            return InitializationResolution.GoToNextState;
        }
    }
}
