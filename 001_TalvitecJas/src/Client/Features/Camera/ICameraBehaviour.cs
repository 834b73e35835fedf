/*
 * Camera behaviour with an Enter step, an Execute step that takes a delta time, and an Exit step.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public interface ICameraBehaviour
    {
        void Enter();
        void Execute(float deltaTime);
        void Exit();
    }
}
