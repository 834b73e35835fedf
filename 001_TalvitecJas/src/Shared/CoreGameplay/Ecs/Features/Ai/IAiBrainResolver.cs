/*
 * Resolves an actor id for the AI brain, or an empty Maybe.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public interface IAiBrainResolver
    {
        Maybe<CcgActorId> ResolverAiBrain();
    }
}
