/*
 * Game event handler signature taking a sender and args; it is contravariant in the IEventArgs
 * type.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public delegate void MessageHandler<in TEventArgs>(object sender, TEventArgs args)
        where TEventArgs : IEventArgs;
}
