/*
 * Holds the current transport state; each state moves it on through SetState.
 */
namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public interface IGatewayTransportFsm
    {
        void SetState(IGatewayTransportState newState);
    }
}
