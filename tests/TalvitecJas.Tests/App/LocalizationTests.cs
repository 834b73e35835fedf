using System.IO;
using System.Runtime.CompilerServices;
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
            Resources.RootFolder = Path.GetFullPath(Path.Combine(ThisFolder(), "..", "..", "..", "001_TalvitecJas", "Resources"));
            var localization = new ManagerLocalization();

            localization.Initialize();

            Assert.Equal(SystemLanguage.English, localization.CurrentLang.Value);
            Assert.Equal("Something went wrong. Please try again later.", localization.GetTranslate("error_dialog_description"));
        }

        private static string ThisFolder([CallerFilePath] string path = "") => Path.GetDirectoryName(path);
    }
}
