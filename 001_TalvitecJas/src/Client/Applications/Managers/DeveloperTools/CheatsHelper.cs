/*
 * Ends the running application through Unity's Application.Quit.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public sealed class CheatsHelper {
        public static void RestartApp()
        {
            Application.Quit();
        }
    }
}
