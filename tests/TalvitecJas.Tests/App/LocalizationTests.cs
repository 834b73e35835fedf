/*
 * Checks ManagerLocalization against the game's real resource folder in three ways. A fresh start
 * with cleared PlayerPrefs picks English and translates a known key. A language switch is already
 * readable inside CurrentLang's change listeners. In the running lobby, choosing Russian in the
 * settings dropdown relabels the open screens at once, and a new ManagerLocalization starts in
 * that language. PlayerPrefs and Resources.RootFolder are static, so each test sets them before it
 * builds its own manager.
 */
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.Localizations;
using TalvitecJas.Tests.Lobby;
using TMPro;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    public class LocalizationTests
    {
        [Fact]
        public void KeyFromTheResourcesGivesItsEnglishText()
        {
            // Clearing PlayerPrefs drops any language a former test left saved, so Initialize
            // falls back to its default, which the first assert expects to be English.
            PlayerPrefs.DeleteAll();
            Resources.RootFolder = GameResources.Folder;
            var localization = new ManagerLocalization();

            localization.Initialize();

            Assert.Equal(SystemLanguage.English, localization.CurrentLang.Value);
            Assert.Equal("Something went wrong. Please try again later.", localization.GetTranslate("error_dialog_description"));
        }

        [Fact]
        public void LanguageChangeListenersReadTheNewLanguage()
        {
            PlayerPrefs.DeleteAll();
            Resources.RootFolder = GameResources.Folder;
            var localization = new ManagerLocalization();
            localization.Initialize();
            string seen = null;
            // The listener translates at the moment of the change, so the assert below proves the
            // new language's texts are loaded before subscribers run.
            localization.CurrentLang.OnValueChanged.AddSubscription((_, _) => seen = localization.GetTranslate("error_dialog_description"));

            localization.SetCurrentLang(SystemLanguage.Russian);
            // Clearing PlayerPrefs after the switch keeps the Russian choice from carrying into
            // later tests that build a ManagerLocalization.
            PlayerPrefs.DeleteAll();

            Assert.Equal("Что-то пошло не так. Попробуйте позже.", seen);
        }

        /// <summary>
        /// The settings screen's language dropdown offers the second language; picking it
        /// changes the lobby's texts at once, and the next start keeps it.
        /// </summary>
        [Fact]
        public async Task SettingsLanguageDropdownSwitchesTheLobbyTextsAndTheNextStartKeepsIt()
        {
            // The app is disposed when the test ends; the finally block below runs before that and
            // restores English.
            using var app = await LobbyApp.StartToLobby();
            try
            {
                app.Click("GuiCurrenciesWidget(Clone)", "settingsButton");
                await app.Frames(() => GameObject.Find("GuiScreenSettingsMobile(Clone)") != null);
                var language = GameObject.Find("GuiScreenSettingsMobile(Clone)").transform.Find("language").GetComponent<TMP_Dropdown>();
                // The option is found by its visible label; setting value selects it as a player's
                // pick would.
                language.value = language.options.FindIndex(option => option.text == "Русский");
                // Waits frame by frame until the settings title shows the Russian word, proving
                // the open screen was relabelled without reopening it.
                await app.Frames(() => GameObject.Find("GuiScreenSettingsMobile(Clone)")?.transform.Find("navigation/screenName").GetComponent<TMP_Text>().text == "Настройки");
                app.Click("GuiScreenSettingsMobile(Clone)", "navigation/backButton");
                await app.Frames(() => GameObject.Find("HangarTab(Clone)")?.transform.Find("name").GetComponent<TMP_Text>().text == "Ангар");

                // A separate manager stands for the next launch, reading the choice saved by the
                // dropdown.
                var nextStart = new ManagerLocalization();
                nextStart.Initialize();
                Assert.Equal(SystemLanguage.Russian, nextStart.CurrentLang.Value);
            }
            finally
            {
                // Runs even when an assert fails, switching the app's own manager back to English
                // so the Russian choice does not remain for later tests.
                app.Di.Resolve<ILocalizationManager>().SetCurrentLang(SystemLanguage.English);
            }
        }
    }
}
