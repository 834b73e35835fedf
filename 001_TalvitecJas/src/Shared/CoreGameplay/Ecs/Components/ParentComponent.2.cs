/*
 * Cached component linking an entity to a parent entity id. It is built from that id and
 * replicated in Init.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(Value))]
    [Replicate("Init")]
    public class ParentComponent
    {
        public CcgEntityId Value;
    }
}
