/*
 * Sound camera controller: bound to ECS Contexts through Init, then stepped by Execute with a
 * delta time.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    public interface ISoundCameraController
    {
        void Init(Contexts contexts);
        void Execute(float deltaTime);
    }
}
