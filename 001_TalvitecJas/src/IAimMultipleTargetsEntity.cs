/// <summary>
/// Entity access to a list of AimMultipleTargetEntry values. Add and Replace take the whole list at
/// once and there are no per-entry methods, so changing one entry means passing a list.
/// </summary>
public interface IAimMultipleTargetsEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent aimMultipleTargets { get; }
    bool hasAimMultipleTargets { get; }

    void AddAimMultipleTargets(System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries);
    void ReplaceAimMultipleTargets(System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries);
    void RemoveAimMultipleTargets();
}
