/*
 * Adds app-level developer console commands, prefixed "App.", that wipe saved prefs and set the
 * quality level. The constructor activates this context on the given console at once, and Dispose
 * deactivates it, which unregisters its commands.
 */
using Talvitec.Jas.Client.Settings;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
    public sealed class AppDeveloperConsoleContext : DeveloperConsoleContextBase, System.IDisposable
    {
        private const string Prefix = "App.";

        private readonly IManagerDevelopersConsole _developersConsole;

        public AppDeveloperConsoleContext(IManagerDevelopersConsole developersConsole)
        {
            _developersConsole = developersConsole;
            developersConsole.ActivateContext(this);
        }
        
        public override void Activate()
        {
            RegistryCommand($"{Prefix}ClearPrefs", "Delete all player prefs", ClearPrefs);
            RegistryCommand<int>($"{Prefix}SetQualityLevel", "0 - low, 1 - mid, 2 - high", SetQualityLevel);
        }

        /// <summary>
        /// Deletes every PlayerPrefs key, then quits through CheatsHelper.RestartApp.
        /// </summary>
        private static void ClearPrefs()
        {
            PlayerPrefs.DeleteAll();
            CheatsHelper.RestartApp();
        }
        
        /// <summary>
        /// The level is passed straight to GameQualityManager without a range check.
        /// </summary>
        private void SetQualityLevel(int level) 
        {
            GameQualityManager.SetQualityLevel(level);
        }

        public void Dispose()
        {
            _developersConsole.DeactivateContext(this);
        }
    }
}
