/*
 * Description that builds a rotation shake influence from a serialized shake config and exposes
 * the whole config asset rather than its data. Both factory overloads ignore parameters.
 */
using DG.Tweening;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class
        DoTweenCameraShakeRotationInfluenceDescription : CameraInfluenceDescriptionBase
    {
        [SerializeField]
        private DoTweenPositionShakeConfig shakeConfig;
        public DoTweenPositionShakeConfig ShakeConfig => shakeConfig;
        

        public override ICameraInfluence CreateInfluence()
        {
            return new Attributes.CameraRotationShakeInfluence(this);
        }
        
        /// <summary>
        /// The parameters are ignored; the result is the same as the parameterless overload.
        /// </summary>
        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new Attributes.CameraRotationShakeInfluence(this);
        }
    }
}
