/*
 * Adds an icon lookup by key to stat descriptions.
 */
using UnityEngine;
namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions {
    public static class StatDescriptionsExtensions {
        /// <summary>
        /// Scans in order and returns true with the first match's icon; with no match, icon is null
        /// and the result is false.
        /// </summary>
        public static bool TryGetIcon(this StatDescriptions statDescriptions, string key, out Sprite icon) {
            foreach (StatDescription description in statDescriptions.StatDescriptionsArray) {
                if(description.Key != key) {
                    continue;
                }

                icon = description.Icon;
                return true;
            }

            icon = null;
            return false;
        }
    }
}
