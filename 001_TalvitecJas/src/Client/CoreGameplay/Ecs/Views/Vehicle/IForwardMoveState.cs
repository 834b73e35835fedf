/*
 * Reports a forward movement state, encoded as an int, through GetState.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public interface IForwardMoveState
    {
        int GetState();
    }
}
