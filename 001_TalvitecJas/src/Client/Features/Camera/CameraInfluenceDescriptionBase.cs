/*
 * Abstract scene component that builds camera influences, with or without supplied influence
 * parameters, for subclasses to implement.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.Features.Camera
{
    using UnityEngine;
    
    public abstract class CameraInfluenceDescriptionBase : MonoBehaviour, ICameraInfluenceDescription
    {
        public abstract ICameraInfluence CreateInfluence();
        public abstract ICameraInfluence CreateInfluence(InfluenceParams data);
    }
}
