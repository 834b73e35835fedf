using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using TalvitecJas.Tests.Client;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Sound and music through the Wwise sound service.</summary>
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

        /// <summary>
        /// In a battle: the fire button's shots post the shot event that the rifle view's sound map names, on the
        /// view's shooting sound tracker, which its sub-views' process runs each frame.
        /// </summary>
        [Fact]
        public async Task FiredRiflePostsItsShotEvent()
        {
            var (app, client, _) = await InProcBattleTests.SpawnInFirstBattle();
            using var _ = app;
            ClientEntity weapon = null;
            await app.Frames(() => (weapon = client.client.GetEntities().FirstOrDefault(e => e.hasWeapon && e.hasView
                && e.ownerId.Value == client.client.localPlayer.Id)) != null && GameObject.Find("GuiWeaponGroupPanel(Clone)") != null);
            var view = ((MonoBehaviour)weapon.view.Controller).transform;

            app.Drag("GuiWeaponGroupPanel(Clone)", "fireButton", Vector2.zero);
            await app.Frames(() => AkSoundEngine.PlayingEvents.Any(e => e.EventName == "Play_Weapon_Rifle_Shot" && e.Target != null
                && e.Target.transform.parent == view));
            app.Drag("GuiWeaponGroupPanel(Clone)", "fireButton");
        }
    }
}
