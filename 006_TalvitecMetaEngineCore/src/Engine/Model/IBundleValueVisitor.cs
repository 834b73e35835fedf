/*
 * Internal visitor over the bundle value kinds, with one overload per nested BundleValue case,
 * each giving a T. The cases run from numbers, strings, bools, dates and time spans to bundles,
 * bundle snapshots, tags, blueprint ids and item ids.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    internal interface IBundleValueVisitor<out T>
    {
        T Visit(BundleValue.IntValue value);
        T Visit(BundleValue.LongValue value);
        T Visit(BundleValue.DoubleValue value);
        T Visit(BundleValue.StringValue value);
        T Visit(BundleValue.BoolValue value);
        T Visit(BundleValue.DateTimeValue value);
        T Visit(BundleValue.TimeSpanValue value);
        T Visit(BundleValue.BundleAsBundleValue value);
        T Visit(BundleValue.BundleSnapshotAsBundleValue value);
        T Visit(BundleValue.TagValue value);
        T Visit(BundleValue.BlueprintIdValue value);
        T Visit(BundleValue.ItemIdValue value);
    }
}
