/// <summary>
/// Settable flag marking an entity as a global reset-beacons event.
/// </summary>
public interface IResetBeaconsGlobalEventEntity
{
    bool isResetBeaconsGlobalEvent { get; set; }
}
