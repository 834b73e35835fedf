/*
 * Fills a list passed in by the caller with targets found within a radius around the seeker.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai {
    public interface IAiTargetResolver {
        void ResolveTargets(Contexts contexts, ClientEntity seeker, float seekRadius, System.Collections.Generic.List<ClientEntity> outTargetsList);
    }
}
