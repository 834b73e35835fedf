/*
 * Plain data shapes that the settings JSON is deserialized into. The top level carries a default
 * gateway and a list of per-platform entries. The provider's local and simulation defaults still
 * fill the fields marked obsolete.
 */
using System;

namespace Talvitec.Jas.Client.Settings
{
    
    public class EnvironmentSettings
    {
        public string metaGatewayHost;
        public int metaGatewayPort;
        public Platform[] platforms;
        [Obsolete] public string clientVersionRegex;
        [Obsolete] public bool disableSquads;
        [Obsolete] public DownloadLinks downloadLinks;
    }

    
    public class Platform
    {
        public string platform;
        public string clientVersionRegex;
        public string metaGatewayHost;
        /// <summary>
        /// Nullable, so an entry can leave the port unset, which is distinct from a port of zero.
        /// </summary>
        public int? metaGatewayPort;
        public string[] enabledFeatures;
        public string[] disabledFeature;
        public string title;
        public string message;
        public string button;
        public string link;
    }

    public class DownloadLinks
    {
        public string ios;
        public string android;
        public string windows;
    }
}
