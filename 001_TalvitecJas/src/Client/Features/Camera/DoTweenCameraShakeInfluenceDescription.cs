/*
 * Description that builds a position shake influence from a serialized shake config asset and
 * exposes only that asset's data to it. Both factory overloads ignore parameters and return the
 * same kind of influence.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class
        DoTweenCameraShakeInfluenceDescription : CameraInfluenceDescriptionBase,
                                                 IDoTweenCameraShakeInfluenceDescription
    {
        [SerializeField]
        private DoTweenPositionShakeConfig shakeConfig;
        public DoTweenPositionShakeData ShakeConfig => shakeConfig.data;
        

        public override ICameraInfluence CreateInfluence()
        {
            return new Attributes.CameraShakeInfluence(this);
        }
        
        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new Attributes.CameraShakeInfluence(this);
        }
    }
}
