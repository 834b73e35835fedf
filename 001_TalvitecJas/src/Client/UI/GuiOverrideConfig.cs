/*
 * A ScriptableObject asset that maps an original prefab path to per-platform replacement paths.
 * GetOverridePath looks up the original path and picks the PC path for Windows, Linux and macOS
 * editors and players, or the iOS path on iPhone. Every other platform gets the original path. The
 * original is also returned when the lookup misses or the chosen path is null or empty. AddInfo
 * fills only the PC path.
 */
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.UI
{
    public sealed class GuiOverrideConfig : ScriptableObject
    {
        [System.Serializable]
        public class OverrideInfo
        {
            /// <summary>
            /// Values serialized under the name overridePrefabPath load into pcPrefabPath.
            /// </summary>
            [FormerlySerializedAs("overridePrefabPath")] public string pcPrefabPath;
            public string iosPrefabPath;
        }

        [SerializeField] private SerializableDictionary<string, OverrideInfo> overrides;

        public string GetOverridePath(RuntimePlatform platform , string originalPath)
        {
            if (!overrides.TryGetValue(originalPath, out var info))
            {
                return originalPath;
            }

            var result = platform switch
            {
                RuntimePlatform.WindowsEditor   => info.pcPrefabPath,
                RuntimePlatform.WindowsPlayer   => info.pcPrefabPath,
                RuntimePlatform.LinuxEditor     => info.pcPrefabPath,
                RuntimePlatform.LinuxPlayer     => info.pcPrefabPath,
                RuntimePlatform.OSXPlayer       => info.pcPrefabPath,
                RuntimePlatform.OSXEditor       => info.pcPrefabPath,
                RuntimePlatform.IPhonePlayer    => info.iosPrefabPath,
                RuntimePlatform.Android         => originalPath,
                _ => originalPath
            };

            return !result.IsNullOrEmpty() ? result : originalPath;
        }

        public void AddInfo(string originalPath, string newPath)
        {
            overrides ??= new SerializableDictionary<string, OverrideInfo>();
            
            overrides.Add(originalPath, new OverrideInfo { pcPrefabPath = newPath });
        }
    }
}
