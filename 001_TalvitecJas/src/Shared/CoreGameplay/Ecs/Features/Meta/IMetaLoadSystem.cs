namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    /// <summary>
    /// A system that loads meta data; it loads roots, nested data, or both.
    /// </summary>
    public interface IMetaLoadSystem {
    }
}
