/// <summary>
/// Entity access to the position, stored as one UnityEngine.Vector3.
/// </summary>
public interface IPositionEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent position { get; }
    bool hasPosition { get; }

    void AddPosition(UnityEngine.Vector3 newValue);
    void ReplacePosition(UnityEngine.Vector3 newValue);
    void RemovePosition();
}
