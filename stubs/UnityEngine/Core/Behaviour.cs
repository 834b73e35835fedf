// Stand-in for UnityEngine.Behaviour: a component that can be enabled; enabling it on an active object sends OnEnable,
// disabling it sends OnDisable.
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && this is MonoBehaviour mb) EngineLoop.UpdateState(mb);
            }
        }

        internal void enabledInternal(bool value) => m_Enabled = value;

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }
}
