/*
 * Camera influence description that carries a DoTween position-shake config and builds a
 * CameraShakeInfluence from itself. Both CreateInfluence overloads do the same thing, and the
 * InfluenceParams argument is never read.
 */
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Features.Camera.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.CoreGameplay.Features.CameraInfluences
{
    public readonly struct DynamicToTweenShakePositionCameraInfluence : ICameraInfluenceDescription, IDoTweenCameraShakeInfluenceDescription
    {
        public DynamicToTweenShakePositionCameraInfluence(DoTweenPositionShakeData shakeData)
        {
            ShakeConfig = shakeData;
        }
        
        public ICameraInfluence CreateInfluence()
        {
            return new CameraShakeInfluence(this);
        }

        public ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new CameraShakeInfluence(this);
        }

        /// <summary>
        /// Set only in the constructor; because the struct is readonly, the config cannot change
        /// after creation.
        /// </summary>
        public DoTweenPositionShakeData ShakeConfig { get; }
    }
}
