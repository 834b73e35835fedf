namespace Talvitec.Jas.Client.Network
{
    public partial class LiteNetLibClientToServerConnection
    {
        /// <summary>
        /// A request from the game thread (connect, disconnect, send) that the network thread
        /// carries out in the order queued.
        /// </summary>
        private interface IInternalCommand
        {
        }
    }
}
