/// <summary>
/// Entity access to the actor component, which holds one CcgActorId passed to Add and Replace.
/// </summary>
public interface IActorEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent actor { get; }
    bool hasActor { get; }

    void AddActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId);
    void ReplaceActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId);
    void RemoveActor();
}
