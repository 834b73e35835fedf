/// <summary>
/// Entity access to the parent meta id, stored as a string.
/// </summary>
public interface IMetaPartOfEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent metaPartOf { get; }
    bool hasMetaPartOf { get; }

    void AddMetaPartOf(string newParentMetaId);
    void ReplaceMetaPartOf(string newParentMetaId);
    void RemoveMetaPartOf();
}
