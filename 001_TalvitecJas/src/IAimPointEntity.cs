/// <summary>
/// Entity access to an aim point, stored as one UnityEngine.Vector3.
/// </summary>
public interface IAimPointEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent aimPoint { get; }
    bool hasAimPoint { get; }

    void AddAimPoint(UnityEngine.Vector3 newValue);
    void ReplaceAimPoint(UnityEngine.Vector3 newValue);
    void RemoveAimPoint();
}
