namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    /// <summary>
    /// Which VFX variant of the ability the local player sees: its own, an ally's or an enemy's.
    /// </summary>
    public enum VisualKind
    {
        Self,
        Ally,
        Enemy
    }
}
