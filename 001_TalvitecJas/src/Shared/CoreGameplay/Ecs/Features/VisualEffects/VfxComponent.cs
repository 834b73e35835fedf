/*
 * A client component naming the asset of a live effect; VfxClientSystem counts these per asset for
 * its cap.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects
{
    [Client]
    public class VfxComponent : IComponent
    {
        public string asset;
    }
}
