/*
 * Unique meta component wrapping one MetaSourceLink value, replicated on add in Init. Its
 * Constructor attribute names the MetaId and IsVisible members of MetaSourceLink rather than the
 * component's own Link field.
 */
using CodeGen.Replication.Attributes;
using CodeGenerator.Attributes;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Meta, ReplicateAdd("Init")]
    [Component(Cache = true), Unique, Constructor(nameof(MetaSourceLink.MetaId), nameof(MetaSourceLink.IsVisible))]
    public class MetaSourceLinkComponent : IComponent
    {
        public MetaSourceLink Link;
    }
}
