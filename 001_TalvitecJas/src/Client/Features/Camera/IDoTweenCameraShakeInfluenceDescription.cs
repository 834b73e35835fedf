using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.Features.Camera
{
    public interface IDoTweenCameraShakeInfluenceDescription
    {
        /// <summary>
        /// Only exposes data. Applying the shake is left to the caller.
        /// </summary>
        DoTweenPositionShakeData ShakeConfig { get; }
    }
}
