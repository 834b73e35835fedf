/// <summary>
/// Entity access to the owner id, one CcgActorId passed to Add and Replace.
/// </summary>
public interface IOwnerIdEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent ownerId { get; }
    bool hasOwnerId { get; }

    void AddOwnerId(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newValue);
    void ReplaceOwnerId(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newValue);
    void RemoveOwnerId();
}
