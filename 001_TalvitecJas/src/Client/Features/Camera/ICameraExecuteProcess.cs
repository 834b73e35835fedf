/*
 * Camera process that is advanced by Execute with a float delta time.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    public interface ICameraExecuteProcess
    {
        void Execute(float deltaTime);
    }
}
