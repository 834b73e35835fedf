/*
 * Bundle keys for two settings entries, each built from its string name by implicit conversion.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.SettingsConfig
{
    public static class SettingsKeys
    {
        public static readonly BundleKey EmailForAccountDeletion = "emailForAccountDeletion";
        public static readonly BundleKey SubscriptionShopDisabled = "subscriptionShopDisabled";
    }
}
