using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Settings;
using TalvitecJas.Tests.Lobby;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TalvitecJas.Tests.App
{
    [Collection("Unity engine state")]
    public class PlayerSettingsTests
    {
        [Fact]
        public void SoundVolumeIsClampedAndReadBackFromPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();

            new ManagerPlayerSettings().SoundVolume = 1.5f;

            Assert.Equal(1f, new ManagerPlayerSettings().SoundVolume);
        }

        /// <summary>
        /// The lobby's settings button opens the settings screen; its sliders keep the volume,
        /// which reaches Wwise's master volume, and the sensitivity, its quality toggles set the quality
        /// one at a time; reset restores the defaults.
        /// </summary>
        [Fact]
        public async Task SettingsScreenKeepsVolumeAndSensitivityAndResetRestoresThem()
        {
            using var app = await LobbyApp.StartToLobby();
            var settings = app.Di.Resolve<IManagerPlayerSettings>();
            app.Click("GuiCurrenciesWidget(Clone)", "settingsButton");
            await app.Frames(() => GameObject.Find("GuiScreenSettingsMobile(Clone)") != null);
            var screen = GameObject.Find("GuiScreenSettingsMobile(Clone)").transform;

            screen.Find("volume").GetComponent<Slider>().value = 0.4f;
            screen.Find("sensitivity").GetComponent<Slider>().value = 0.5f;
            Assert.Equal(0.4f, settings.SoundVolume);
            Assert.Equal(40f, AkSoundEngine.GetRTPCValue("Master_Volume"), 3);
            Assert.Equal(0.5f, settings.Sensitivity);
            // The quality toggles are one toggle group: the one switched on sets the quality, the others go off.
            app.Click("GuiScreenSettingsMobile(Clone)", "qualityHigh");
            Assert.Equal(GameQualityManager.QualityHigh, GameQualityManager.GetQualityLevel());
            Assert.Equal(new[] { false, false, true },
                new[] { "qualityLow", "qualityMid", "qualityHigh" }.Select(name => screen.Find(name).GetComponent<Toggle>().isOn));

            app.Click("GuiScreenSettingsMobile(Clone)", "resetButton");

            Assert.Equal(settings.DefaultSoundVolume, settings.SoundVolume);
            Assert.Equal(settings.DefaultSensitivity, settings.Sensitivity);
            Assert.Equal("100", screen.Find("volume/value").GetComponent<TMP_Text>().text);
        }
    }
}
