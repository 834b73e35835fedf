// Stand-in for RootMotion.FinalIK.RotationLimit: keeps a bone's local rotation within a limit around the rotation it
// had at Init. Applied each late update unless disabled, in which case the owner calls Apply itself.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public abstract class RotationLimit : MonoBehaviour
    {
        private bool _initiated;
        private bool _disabled;

        public Quaternion defaultLocalRotation;

        public void Init()
        {
            defaultLocalRotation = transform.localRotation;
            _initiated = true;
        }

        public void Disable()
        {
            if (!_initiated)
                Init();
            _disabled = true;
        }

        public void Apply()
        {
            if (!_initiated)
                Init();
            var local = Quaternion.Inverse(defaultLocalRotation) * transform.localRotation;
            transform.localRotation = defaultLocalRotation * LimitRotation(local);
        }

        /// <summary>
        /// The allowed rotation nearest to the given one, both relative to the default local rotation.
        /// </summary>
        protected abstract Quaternion LimitRotation(Quaternion rotation);

        private void LateUpdate()
        {
            if (!_disabled)
                Apply();
        }
    }
}
