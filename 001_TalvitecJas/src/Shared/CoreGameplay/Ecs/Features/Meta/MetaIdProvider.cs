/*
 * Issues sequential MetaIds starting at zero or at a supplied id. Next returns the current value,
 * then advances by one.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class MetaIdProvider : IMetaIdProvider
    {
        private uint _nextInternalId;

        public MetaIdProvider()
        {
            
        }

        public MetaIdProvider(MetaId nextId)
        {
            _nextInternalId = nextId.InternalId;
        }

        public MetaId Next()
        {
            return new MetaId(_nextInternalId++);
        }
    }
}
