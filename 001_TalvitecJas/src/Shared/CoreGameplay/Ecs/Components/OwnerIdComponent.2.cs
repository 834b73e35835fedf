/*
 * Cached component storing the owning actor id. It is replicated in both the Init and Private sets
 * and built through a single-value Constructor attribute.
 */
using System.Runtime.CompilerServices;
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(Value))]
    [Replicate("Init","Private")]
    public class OwnerIdComponent
    {
        public CcgActorId Value;
    }
}
