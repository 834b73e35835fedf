/// <summary>
/// Entity access to a beacon component identified by one uint id.
/// </summary>
public interface IBeaconEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent beacon { get; }
    bool hasBeacon { get; }

    void AddBeacon(uint newId);
    void ReplaceBeacon(uint newId);
    void RemoveBeacon();
}
