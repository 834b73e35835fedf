// Stand-in for Cinemachine.CinemachineExtension: a component on a virtual camera that the camera calls at each
// pipeline stage.
namespace Cinemachine
{
    public abstract class CinemachineExtension : UnityEngine.MonoBehaviour
    {
        public CinemachineVirtualCameraBase VirtualCamera => GetComponent<CinemachineVirtualCameraBase>();

        protected virtual void Awake() => VirtualCamera?.AddExtension(this);

        protected virtual void OnDestroy() => VirtualCamera?.RemoveExtension(this);

        internal void InvokePostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage,
            ref CameraState state, float deltaTime) => PostPipelineStageCallback(vcam, stage, ref state, deltaTime);

        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage,
            ref CameraState state, float deltaTime);
    }
}
