// Stand-in for Cinemachine.CinemachineComponentBase: a stage of a virtual camera's pipeline.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public CinemachineVirtualCameraBase VirtualCamera => GetComponentInParent<CinemachineVirtualCameraBase>();

        /// <summary>
        /// Where the virtual camera's Follow target stands; without one, where the camera stands.
        /// </summary>
        public Vector3 FollowTargetPosition
        {
            get
            {
                var vcam = VirtualCamera;
                if (vcam == null)
                    return transform.position;
                return vcam.Follow != null ? vcam.Follow.position : vcam.transform.position;
            }
        }
    }
}
