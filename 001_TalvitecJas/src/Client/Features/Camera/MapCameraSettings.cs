/*
 * Scene component exposing one Cinemachine virtual camera reference for dolly use.
 */
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class MapCameraSettings : MonoBehaviour
    {
        public CinemachineVirtualCamera dollyCamera;
    }
}
