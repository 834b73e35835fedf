/*
 * Scene description for impulse influences that holds a radius and min and max shake configs; it
 * can build an influence only from supplied parameters.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CreateImpulseCameraInfluenceDescription : CameraInfluenceDescriptionBase
    {
        public float radius = 30f;
        public DoTweenPositionShakeConfig min;
        public DoTweenPositionShakeConfig max;

        /// <summary>
        /// Calling this without parameters always throws, naming this component and the influence
        /// type.
        /// </summary>
        public override ICameraInfluence CreateInfluence()
        {
            throw new Exception(
                $"{this}. Influence: {typeof(Attributes.CreateImpulseCameraInfluence)} can't create without params");
        }

        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new Attributes.CreateImpulseCameraInfluence(this, data);
        }
    }
}
