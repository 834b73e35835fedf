/// <summary>
/// Entity access to a meta source link, which holds one MetaSourceLink value passed whole to Add
/// and Replace.
/// </summary>
public interface IMetaSourceLinkEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent metaSourceLink { get; }
    bool hasMetaSourceLink { get; }

    void AddMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink);
    void ReplaceMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink);
    void RemoveMetaSourceLink();
}
