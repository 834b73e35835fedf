/*
 * Builds a scene volume whose profile carries bloom, auto-exposure and HBAO overrides. It checks
 * that the game quality manager switches all three off at the low level and on at the high level
 * for the lobby, and that the high level also becomes Unity's current quality level.
 */
using System.IO;
using HorizonBasedAmbientOcclusion.Universal;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.TA.PostProcess.AutoExposure;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace TalvitecJas.Tests.Settings
{
    public class GameQualityManagerTests
    {
        [Fact]
        public void QualityLevelSwitchesTheSceneVolumeEffects()
        {
            // A fresh temporary directory keeps anything written under persistentDataPath apart
            // from other runs.
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            Resources.RootFolder = GameResources.Folder;
            var volume = new GameObject("Volume").AddComponent<Volume>();
            volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
            var bloom = volume.profile.Add<Bloom>();
            var autoExposure = volume.profile.Add<AutoExposure>();
            var hbao = volume.profile.Add<HBAO>();

            // The location is set before the level, so each level is applied for the lobby.
            GameQualityManager.SetLocation(GameQualityLocation.Lobby);
            GameQualityManager.SetQualityLevel(GameQualityManager.QualityLow);

            Assert.False(bloom.active);
            Assert.False(autoExposure.active);
            Assert.False(hbao.active);

            GameQualityManager.SetQualityLevel(GameQualityManager.QualityHigh);

            Assert.True(bloom.active);
            Assert.True(autoExposure.active);
            Assert.True(hbao.active);
            Assert.Equal(GameQualityManager.QualityHigh, QualitySettings.GetQualityLevel());
        }
    }
}
