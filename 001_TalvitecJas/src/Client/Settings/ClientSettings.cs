/*
 * Static helpers that turn the running platform and the build-info asset into the short
 * identifiers the client reports about itself.
 */
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Shared.Exceptions;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    public static class ClientSettings
    {
        public static string GetCurrentPlatformId()
        {
            // Any platform not listed here, including the editor, falls back to "android", so it
            // reports the same id as a real Android build.
            return Application.platform switch
            {
                RuntimePlatform.IPhonePlayer => "ios",
                RuntimePlatform.WindowsPlayer => "pc",
                RuntimePlatform.Android => "android",
                _ => "android"
            };
        }

        public static string GetCurrentClientVersion()
        {
            var buildInfo = InGameBuildInfo.Instance;
            // Throws instead of building a partial string when the build-info asset cannot be
            // loaded.
            if (buildInfo == null)
            {
                throw new JasException("Failed to load 'InGameBuildInfo' asset");
            }

            // Joins version and build number with a dot; for example, version "1.4" with build 27
            // gives "1.4.27".
            return $"{buildInfo.BuildVersion}.{buildInfo.BuildNumber}";
        }
    }
}
