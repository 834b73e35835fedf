/*
 * Base event args; Empty is one shared instance created once.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem.Args
{
    public class GameEventArgs : IEventArgs
    {
        public static GameEventArgs Empty { get; } = new ();
    }
}
