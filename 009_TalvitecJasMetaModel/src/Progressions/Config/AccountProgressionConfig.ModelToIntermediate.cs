using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions.Config
{
    public static partial class AccountProgressionConfig
    {
        private static partial class ModelToIntermediate
        {
            /// <summary>
            /// One data row of a faction progression blueprint, as IntermediateToModel reads it.
            /// The icon prefab is written only when there is one.
            /// </summary>
            private static BundleSnapshot ToBundle(FactionProgressionDescription.Entry entry)
            {
                var bundle = new Bundle
                {
                    [Keys.AccountProgression.RawConfig.Exp] = entry.Exp,
                    [Keys.AccountProgression.RawConfig.RewardsContainerId] = entry.Rewards.Id,
                };
                if (entry.IconPrefab.TryGet(out var iconPrefab))
                    bundle[Keys.AccountProgression.RawConfig.IconPrefab] = iconPrefab;
                return bundle.CreateSnapshot();
            }

            /// <summary>
            /// One data row of the account progression blueprint: its rewards and icon prefab.
            /// </summary>
            private static BundleSnapshot ToBundle(AccountProgressionDescription.Entry entry)
            {
                var bundle = new Bundle
                {
                    [Keys.AccountProgression.RawConfig.RewardsContainerId] = entry.Rewards.Id,
                };
                if (entry.IconPrefab.TryGet(out var iconPrefab))
                    bundle[Keys.AccountProgression.RawConfig.IconPrefab] = iconPrefab;
                return bundle.CreateSnapshot();
            }
        }
    }
}
