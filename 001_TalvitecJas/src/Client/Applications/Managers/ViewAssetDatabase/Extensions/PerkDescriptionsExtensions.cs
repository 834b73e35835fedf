/*
 * Adds a branch lookup to sets of perk descriptions.
 */
namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions {
    public static class PerkDescriptionsExtensions {
        /// <summary>
        /// Returns the first description whose Branch equals the argument, or
        /// default(PerkDescription) when none matches or the list is empty.
        /// </summary>
        public static PerkDescription GetBranch(this IPerkDescriptions perkDescriptions, int branch) {
            foreach (PerkDescription description in perkDescriptions.PerkDescriptions) {
                if (description.Branch != branch) {
                    continue;
                }

                return description;
            }

            return default(PerkDescription);
        }
    }
}
