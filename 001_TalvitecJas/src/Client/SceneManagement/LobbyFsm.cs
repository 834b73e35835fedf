/*
 * Sealed lobby state machine; its behaviour comes entirely from Fsm.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class LobbyFsm : Fsm
    {
        
    }
}
