// Stand-in for Cinemachine.CinemachineVirtualCamera: a virtual camera whose pipeline components (such as a tracked
// dolly) sit on it or under it.
namespace Cinemachine
{
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>();
    }
}
