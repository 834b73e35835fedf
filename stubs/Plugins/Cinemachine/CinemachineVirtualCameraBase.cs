// Stand-in for Cinemachine.CinemachineVirtualCameraBase: a virtual camera that is live while enabled (the latest
// enabled one wins) and runs its extensions when the brain asks for its state.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        private static readonly List<CinemachineVirtualCameraBase> s_Live = new List<CinemachineVirtualCameraBase>();
        private readonly List<CinemachineExtension> _extensions = new List<CinemachineExtension>();

        public Transform Follow { get; set; }

        public GameObject VirtualCameraGameObject => this == null ? null : gameObject;

        /// <summary>
        /// Here the latest enabled camera is live; Cinemachine's brain picks the highest Priority
        /// and uses recency only to break ties.
        /// </summary>
        internal static CinemachineVirtualCameraBase Live => s_Live.Count == 0 ? null : s_Live[s_Live.Count - 1];

        internal void AddExtension(CinemachineExtension extension)
        {
            if (!_extensions.Contains(extension))
                _extensions.Add(extension);
        }

        internal void RemoveExtension(CinemachineExtension extension) => _extensions.Remove(extension);

        internal CameraState UpdateCameraState(float deltaTime)
        {
            var state = new CameraState { RawPosition = transform.position, RawOrientation = transform.rotation };
            foreach (var extension in _extensions)
            {
                if (extension.enabled)
                    extension.InvokePostPipelineStageCallback(this, CinemachineCore.Stage.Finalize, ref state, deltaTime);
            }

            return state;
        }

        protected virtual void OnEnable()
        {
            s_Live.Remove(this);
            s_Live.Add(this);
        }

        protected virtual void OnDisable() => s_Live.Remove(this);
    }
}
