// Stand-in for Cinemachine.ICinemachineCamera: what a brain knows of the virtual camera it follows.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }
}
