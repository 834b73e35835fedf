/// <summary>
/// Settable flag marking an entity with swarm shoot delay.
/// </summary>
public interface ISwarmShootDelayEntity
{
    bool isSwarmShootDelay { get; set; }
}
