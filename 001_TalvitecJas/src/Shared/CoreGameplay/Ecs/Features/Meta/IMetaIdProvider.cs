/*
 * Hands out one MetaId per call to Next.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaIdProvider {
        MetaId Next();
    }
}
