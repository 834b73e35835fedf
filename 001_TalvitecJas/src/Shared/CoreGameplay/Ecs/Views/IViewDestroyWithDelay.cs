namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A view that plays out before it goes: its entity is destroyed DestroyDelay seconds after
    /// BeginDestroyDelay.
    /// </summary>
    public interface IViewDestroyWithDelay
    {
        float DestroyDelay { get; }
        void BeginDestroyDelay();
    }
}
