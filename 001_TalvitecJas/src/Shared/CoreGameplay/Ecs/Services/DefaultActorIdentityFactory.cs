/*
 * Hands out actor ids in sequence from CcgActorId.ValueOf(1). Each Next call returns the stored id
 * and then advances it with CcgActorId.Next.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public sealed class DefaultActorIdentityFactory : IActorIdentityFactory
    {
        public CcgActorId Next()
        {
            var result = _next;
            _next = _next.Next();
            return result;
        }

        private CcgActorId _next = CcgActorId.ValueOf(1);
    }
}
