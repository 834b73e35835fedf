/*
 * Registers the developer console commands shared by every session: a test exception, a forced
 * crash, toggles for the Graphy FPS graph and Unity's rendering debug UI, and a forced
 * localization language. ManagerDevelopersConsole creates it through the DI container, which fills
 * the injected fields.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public class CommonDeveloperConsoleContext : DeveloperConsoleContextBase {
        private const string Prefix = "Common.";

        #region injects

        [Inject]
        private IGuiManager _guiManager;
        [Inject]
        private ILocalizationManager _localizationManager;

        #endregion

        public override void Activate() {
            // Only the exception command carries the "Common." prefix; the others are registered
            // under their bare names.
            RegistryCommand<string>($"{Prefix}Exception", "Throw test exception", ThrowExceptionCommand);
            RegistryCommand("TestCrash", "crash application for test purposes", TestCrash);
            RegistryCommand<bool>("Graphy", "Enable/Disable graphy fps graph", EnableGraphyCommand);
            RegistryCommand<bool>("RendererDebugger", "Enable/Disable unity renderer debugger ui", EnableRendererDebugger);

            RegistryCommand<SystemLanguage>("Localization.SetLanguage", "Force setup current localization", SetLocalizationLanguage);
        }

        private void SetLocalizationLanguage(SystemLanguage lang) {
            _localizationManager.SetCurrentLang(lang);
        }

        /// <summary>
        /// Always throws, using the console argument as the exception message.
        /// </summary>
        private void ThrowExceptionCommand(string message) {
            throw new System.Exception(message);
        }

        private static void TestCrash() {
            // Forces a native access-violation crash, which ends the process instead of raising a
            // managed exception.
            UnityEngine.Diagnostics.Utils.ForceCrash(UnityEngine.Diagnostics.ForcedCrashCategory.AccessViolation);
        }

        private static void EnableGraphyCommand(bool isEnabled) {
            if (isEnabled) {
                Tayx.Graphy.GraphyManager.Instance.Enable();
            }
            else {
                Tayx.Graphy.GraphyManager.Instance.Disable();
            }
        }

        private static void EnableRendererDebugger(bool isEnabled) {
            UnityEngine.Rendering.DebugManager.instance.enableRuntimeUI = isEnabled;
        }
    }
}
