/*
 * Asset holding default horizontal and vertical camera sensitivity, 3 and 0.25.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class DefaultCameraSettings : ScriptableObject
    {
        public float sensitivityHorizontal = 3;
        public float sensitivityVertical = 0.25f;
    }
}
