/// <summary>
/// Settable flag marking an entity as targeted by a boss.
/// </summary>
public interface ITargetedByBossEntity
{
    bool isTargetedByBoss { get; set; }
}
