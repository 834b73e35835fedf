/// <summary>
/// A flag with no data, toggled through isAutoReplicationApplied; it has no Add or Remove methods.
/// </summary>
public interface IAutoReplicationAppliedEntity
{
    bool isAutoReplicationApplied { get; set; }
}
