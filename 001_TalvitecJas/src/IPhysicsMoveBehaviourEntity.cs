/// <summary>
/// Entity access to the physics move behaviour, which holds one PhysicsMoveBehaviourKind value. Add
/// and Replace pass the value in, and Remove clears it.
/// </summary>
public interface IPhysicsMoveBehaviourEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent physicsMoveBehaviour { get; }
    bool hasPhysicsMoveBehaviour { get; }

    void AddPhysicsMoveBehaviour(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newBehaviourKind);
    void ReplacePhysicsMoveBehaviour(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newBehaviourKind);
    void RemovePhysicsMoveBehaviour();
}
