/// <summary>
/// Entity access to a move speed factor: a parent CcgEntityId, a target CcgEntityId and a float
/// factor. Both ids share one type, so calls must keep parent before target.
/// </summary>
public interface IPhysicsMoveSpeedFactorEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent physicsMoveSpeedFactor { get; }
    bool hasPhysicsMoveSpeedFactor { get; }

    void AddPhysicsMoveSpeedFactor(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParent, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTarget, float newSpeedFactor);
    void ReplacePhysicsMoveSpeedFactor(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParent, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTarget, float newSpeedFactor);
    void RemovePhysicsMoveSpeedFactor();
}
