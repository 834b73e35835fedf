/*
 * Serialized camera influence description holding a local-position tween config. Each
 * CreateInfluence call returns a new CameraTweenLocalPositionInfluence built from this
 * description, so one asset can back several influences.
 */
using Talvitec.Jas.Client.Features.Camera.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraTweenLocalPositionInfluenceDescription : CameraInfluenceDescriptionBase
    {
        [SerializeField] private TweenLocalPositionInfluenceConfig config;
        
        public TweenLocalPositionInfluenceConfig Config => config;
        public override ICameraInfluence CreateInfluence()
        {
            return new CameraTweenLocalPositionInfluence(this);
        }

        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new CameraTweenLocalPositionInfluence(this);
        }
    }
}
