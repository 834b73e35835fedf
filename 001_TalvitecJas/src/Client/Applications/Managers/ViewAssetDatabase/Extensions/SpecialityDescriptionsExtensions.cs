/*
 * Adds a branch lookup to sets of specialization descriptions.
 */
namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions {
    public static class SpecialityDescriptionsExtensions {
        /// <summary>
        /// Returns the first description whose Branch equals the argument, or
        /// default(SpecializationDescription) when none matches or the list is empty.
        /// </summary>
        public static SpecializationDescription GetBranch(this ISpecializationDescriptions specializationDescriptions, int branch) {
            foreach (SpecializationDescription description in specializationDescriptions.SpecializationDescriptions) {
                if (description.Branch != branch) {
                    continue;
                }

                return description;
            }

            return default(SpecializationDescription);
        }
    }
}
