using UnityEngine;

namespace Talvitec.Jas.Client.Tools
{
    /// <summary>
    /// The version of this build, kept in the Resources asset "InGameBuildInfo". Instance is null
    /// when the asset is missing.
    /// </summary>
    public class InGameBuildInfo : ScriptableObject
    {
        private const string AssetPath = "InGameBuildInfo";

        [SerializeField] private string buildVersion;
        [SerializeField] private string buildNumber;
        [SerializeField] private string commitHash;

        public static InGameBuildInfo Instance => Resources.Load<InGameBuildInfo>(AssetPath);

        public string BuildVersion => buildVersion;

        public string BuildNumber => buildNumber;

        /// <summary>
        /// For example "1.4.210 (3f2a9c1)"; the commit part is left out when the hash is empty.
        /// </summary>
        public string VersionBuildCommitInfo()
        {
            var version = $"{buildVersion}.{buildNumber}";
            return string.IsNullOrEmpty(commitHash) ? version : $"{version} ({commitHash})";
        }
    }
}
