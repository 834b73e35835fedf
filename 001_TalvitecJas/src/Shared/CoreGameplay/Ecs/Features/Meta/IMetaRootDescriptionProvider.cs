/*
 * Creates root meta objects in the meta context, with ids drawn from a provider.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaRootDescriptionProvider {
        void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider);
    }
}
