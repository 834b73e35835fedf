/*
 * A state for IFsm: it receives its machine through SetFsm and has Enter and Exit hooks.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
    public interface IState
    {
        void SetFsm(IFsm fsm);
        void Enter();
        void Exit();
    }
}
