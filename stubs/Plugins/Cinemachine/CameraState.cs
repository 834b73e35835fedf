// Stand-in for Cinemachine.CameraState: the pose a virtual camera hands to the brain, with the custom blendables
// its extensions add.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct CameraState
    {
        public struct CustomBlendable
        {
            public Object m_Custom;
            public float m_Weight;

            public CustomBlendable(Object custom, float weight)
            {
                m_Custom = custom;
                m_Weight = weight;
            }
        }

        private List<CustomBlendable> _customBlendables;

        public Vector3 RawPosition { get; set; }

        public Quaternion RawOrientation { get; set; }

        public int NumCustomBlendables => _customBlendables?.Count ?? 0;

        public CustomBlendable GetCustomBlendable(int index) => _customBlendables[index];

        /// <summary>
        /// A second blendable for the same object adds to the weight of the first.
        /// </summary>
        public void AddCustomBlendable(CustomBlendable b)
        {
            _customBlendables ??= new List<CustomBlendable>();
            var index = _customBlendables.FindIndex(x => x.m_Custom == b.m_Custom);
            if (index < 0)
            {
                _customBlendables.Add(b);
                return;
            }

            var existing = _customBlendables[index];
            existing.m_Weight += b.m_Weight;
            _customBlendables[index] = existing;
        }
    }
}
