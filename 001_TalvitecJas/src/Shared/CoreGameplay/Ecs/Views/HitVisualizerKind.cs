namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// How a target's visualizer showed a hit. AbsorbsProjectile means the target showed it in
    /// full, so no other hit effect is spawned.
    /// </summary>
    public enum HitVisualizerKind
    {
        None,
        AbsorbsProjectile
    }
}
