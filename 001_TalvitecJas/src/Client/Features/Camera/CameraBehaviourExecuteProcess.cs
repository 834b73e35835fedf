/*
 * Holds the one active camera behaviour and ticks it each frame while one is set.
 * SetCameraBehaviour only stores the behaviour and does not call Enter. TryExitCurrentBehaviour
 * calls Exit and then clears the field, so calling it again does nothing.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraBehaviourExecuteProcess : ICameraExecuteProcess
    {
        public ICameraBehaviour CameraBehaviour { get; private set; }

        public void Execute(float deltaTime)
        {
            CameraBehaviour?.Execute(deltaTime);
        }

        public void SetCameraBehaviour(ICameraBehaviour cameraBehaviour)
        {
            CameraBehaviour = cameraBehaviour;
        }

        public void TryExitCurrentBehaviour()
        {
            if (CameraBehaviour == null)
                return;

            CameraBehaviour.Exit();
            CameraBehaviour = null;
        }
    }
}
