/// <summary>
/// Entity access to animator state for views: an int state hash, the float time it was set, and a
/// uint command index, each in a replication field wrapper. The three wrapper types differ, so the
/// compiler rejects a call with reordered arguments.
/// </summary>
public interface IAnimatorStateViewControllerEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent animatorStateViewController { get; }
    bool hasAnimatorStateViewController { get; }

    void AddAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx);
    void ReplaceAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx);
    void RemoveAnimatorStateViewController();
}
