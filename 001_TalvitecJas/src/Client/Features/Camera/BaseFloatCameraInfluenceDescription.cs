/*
 * Serialized data shared by float camera influences: a target value and two animation curves.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public abstract class BaseFloatCameraInfluenceDescription : CameraInfluenceDescriptionBase
    {
        public AnimationCurve enterBehaviour;
        public AnimationCurve exitBehaviour;
        public float value;
    }
}
