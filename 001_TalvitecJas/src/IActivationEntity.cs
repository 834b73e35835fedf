/// <summary>
/// Lets code check for, read, add, replace or remove an entity's activation component through one
/// interface, with activation and deactivation each given as a number and a time.
/// </summary>
public interface IActivationEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent activation { get; }
    bool hasActivation { get; }

    /// <summary>
    /// The four values go in this order: activation number, activation time, deactivation number,
    /// deactivation time; ReplaceActivation takes the same order.
    /// </summary>
    void AddActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime);
    void ReplaceActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime);
    void RemoveActivation();
}
