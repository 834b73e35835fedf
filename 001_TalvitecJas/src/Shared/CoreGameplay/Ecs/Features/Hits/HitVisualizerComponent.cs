/*
 * Client component giving a target its own IHitVisualizer, which is tried first when a hit lands
 * on it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    [Client]
    public class HitVisualizerComponent : IComponent
    {
        public IHitVisualizer visualizer;
    }
}
