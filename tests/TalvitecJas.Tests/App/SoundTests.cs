using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>C32: sound and music through the Wwise sound service.</summary>
    [Collection("Unity engine state")]
    public class SoundTests
    {
        /// <summary>
        /// SoundInitializationState hands the saved volume to the sound service the application
        /// container binds, which sets Wwise's master volume on its 0..100 scale.
        /// </summary>
        [Fact]
        public void StartAppliesTheSavedVolumeToTheMasterVolume()
        {
            var start = new AppContainer();
            start.Application.Di.Resolve<IManagerPlayerSettings>().SoundVolume = 0.35f;

            start.Application.Di.Instantiate<SoundInitializationState>().Enter();

            Assert.Equal(35f, AkSoundEngine.GetRTPCValue("Master_Volume"), 3);
            Assert.Equal(1, start.StepsDone);
        }
    }
}
