namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A view that shows the hits its entity takes (a shield, for instance) and says how it showed
    /// them.
    /// </summary>
    public interface IHitVisualizer
    {
        HitVisualizerKind Visualize(HitViewData hit);
    }
}
