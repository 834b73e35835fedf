/// <summary>
/// Entity access to the current aim target: the target's CcgEntityId, an AimZoneKind, and an aim
/// point index held as a byte, which limits the index to 0 through 255.
/// </summary>
public interface IAimTargetEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent aimTarget { get; }
    bool hasAimTarget { get; }

    void AddAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex);
    void ReplaceAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex);
    void RemoveAimTarget();
}
