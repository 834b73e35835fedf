/*
 * Hands out entity ids in sequence from CcgEntityId.ValueOf(1). Next returns the stored id, then
 * moves the field on with CcgEntityId.Next.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public sealed class DefaultEntityIdentityFactory : IEntityIdentityFactory
    {
        public CcgEntityId Next()
        {
            var result = _next;
            _next = _next.Next();
            return result;
        }
        
        private CcgEntityId _next = CcgEntityId.ValueOf(1);
    }
}
