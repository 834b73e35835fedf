using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    public class PlayerSettingsTests
    {
        [Fact]
        public void SoundVolumeIsClampedAndReadBackFromPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();

            new ManagerPlayerSettings().SoundVolume = 1.5f;

            Assert.Equal(1f, new ManagerPlayerSettings().SoundVolume);
        }
    }
}
