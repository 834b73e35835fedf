namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    /// Anything that values can be read from by key: bundles, snapshots, blueprints, items and
    /// characters. BundleValueProviderCompanion adds the typed lookups.
    /// </summary>
    public interface IBundleValueProvider
    {
        bool TryGet(BundleKey key, out BundleValue value);
    }
}
