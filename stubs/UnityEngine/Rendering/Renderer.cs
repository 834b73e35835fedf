// Stand-in for UnityEngine.Renderer: what draws an object, kept as plain state (materials, bounds, property block).
// Reading material gives the renderer its own copy of the shared material, as Unity does.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool m_OwnMaterials;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;

        /// <summary>
        /// Here this only checks enabled and active, unlike Unity, where it means some camera sees
        /// the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public bool allowOcclusionWhenDynamic { get; set; } = true;

        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.zero);

        public Material sharedMaterial
        {
            get => m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null;
            set
            {
                m_SharedMaterials = new[] { value };
                m_OwnMaterials = false;
            }
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set
            {
                m_SharedMaterials = new[] { value };
                m_OwnMaterials = true;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!m_OwnMaterials)
                {
                    m_SharedMaterials = m_SharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    m_OwnMaterials = true;
                }
                return (Material[])m_SharedMaterials.Clone();
            }
            set
            {
                m_SharedMaterials = (Material[])value.Clone();
                m_OwnMaterials = true;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyTo(m_Block);
    }
}
