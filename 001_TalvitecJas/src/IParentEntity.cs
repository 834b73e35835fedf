/// <summary>
/// Entity access to the parent link, which is one CcgEntityId naming another entity.
/// </summary>
public interface IParentEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent parent { get; }
    bool hasParent { get; }

    void AddParent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue);
    void ReplaceParent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue);
    void RemoveParent();
}
