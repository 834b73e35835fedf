/*
 * Copies the input service's current look vector into the camera model's FrameInput each frame. In
 * CameraController's list it runs before the behaviour process, so the behaviour step sees this
 * frame's value.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraInputExecuteProcess : ICameraExecuteProcess
    {
        private readonly CameraEnvironment _environment;
        private readonly ICameraInputService _inputService;

        public CameraInputExecuteProcess(CameraEnvironment environment, ICameraInputService inputService)
        {
            _environment = environment;
            _inputService = inputService;
        }

        public void Execute(float deltaTime)
        {
            _environment.Model.FrameInput = _inputService.Look;
        }
    }
}
