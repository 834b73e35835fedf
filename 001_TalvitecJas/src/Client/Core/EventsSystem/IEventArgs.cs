namespace Talvitec.Jas.Client.Core.EventsSystem
{
    /// <summary>
    /// Marks the argument types that game events carry.
    /// </summary>
    public interface IEventArgs
    {
    }
}
