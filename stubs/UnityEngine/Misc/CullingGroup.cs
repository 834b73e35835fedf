// Stand-in for UnityEngine.CullingGroup: tests spheres against a camera's view. A sphere is visible when it lies, at least
// in part, inside the target camera's frustum planes (GeometryUtility).
using System;

namespace UnityEngine
{
    public class CullingGroup : IDisposable
    {
        private BoundingSphere[] m_Spheres = new BoundingSphere[0];
        private int m_Count;

        public Camera targetCamera { get; set; }

        public bool enabled { get; set; } = true;

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            m_Spheres = array ?? new BoundingSphere[0];
            m_Count = m_Spheres.Length;
        }

        public void SetBoundingSphereCount(int count) => m_Count = Math.Min(count, m_Spheres.Length);

        public bool IsVisible(int index)
        {
            if (index < 0 || index >= m_Count) throw new ArgumentOutOfRangeException(nameof(index));
            if (targetCamera == null) return false;
            var s = m_Spheres[index];
            foreach (var plane in GeometryUtility.CalculateFrustumPlanes(targetCamera))
                if (plane.GetDistanceToPoint(s.position) < -s.radius) return false;
            return true;
        }

        public void Dispose()
        {
            m_Spheres = new BoundingSphere[0];
            m_Count = 0;
            targetCamera = null;
        }
    }
}
