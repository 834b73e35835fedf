using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    public class LocalizationTests
    {
        [Fact]
        public void KeyFromTheResourcesGivesItsEnglishText()
        {
            PlayerPrefs.DeleteAll();
            Resources.RootFolder = GameResources.Folder;
            var localization = new ManagerLocalization();

            localization.Initialize();

            Assert.Equal(SystemLanguage.English, localization.CurrentLang.Value);
            Assert.Equal("Something went wrong. Please try again later.", localization.GetTranslate("error_dialog_description"));
        }
    }
}
