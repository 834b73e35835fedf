/// <summary>
/// Settable flag marking an entity's swarm ability as blocked.
/// </summary>
public interface ISwarmAbilityBlockedEntity
{
    bool isSwarmAbilityBlocked { get; set; }
}
