/*
 * Reads the platform through UnityEngine.Device.Application, which follows the Device Simulator in
 * the editor. Only Android and iPhone player count as mobile.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public static class PlatformHelper
    {
        public static bool IsMobilePlatform
        {
            get
            {
                var platform = CurrentPlatform;
                return platform == RuntimePlatform.Android ||
                       platform == RuntimePlatform.IPhonePlayer;
            }
        }
    
        public static RuntimePlatform CurrentPlatform => UnityEngine.Device.Application.platform;
    }
}
