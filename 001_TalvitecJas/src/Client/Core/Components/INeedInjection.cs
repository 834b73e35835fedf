namespace Talvitec.Jas.Client.Core.Components
{
    /// <summary>
    /// Marks a component under a GUI view that the view injects when it initializes.
    /// </summary>
    public interface INeedInjection
    {
    }
}
