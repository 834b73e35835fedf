/// <summary>
/// Entity access to the reload count, one uint, so it cannot be negative.
/// </summary>
public interface IReloadsCountEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent reloadsCount { get; }
    bool hasReloadsCount { get; }

    void AddReloadsCount(uint newValue);
    void ReplaceReloadsCount(uint newValue);
    void RemoveReloadsCount();
}
