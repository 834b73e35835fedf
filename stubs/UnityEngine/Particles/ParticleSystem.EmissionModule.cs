// Stand-in for UnityEngine.ParticleSystem.EmissionModule: the emission rate and bursts; writes go through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        /// <summary>
        /// Unity's EmissionModule also holds rateOverTime and rateOverDistance. This stub keeps
        /// only the enabled flag and the bursts.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }

            public int burstCount
            {
                get => m_System.m_Bursts.Count;
                set
                {
                    while (m_System.m_Bursts.Count < value) m_System.m_Bursts.Add(new Burst());
                    if (m_System.m_Bursts.Count > value) m_System.m_Bursts.RemoveRange(value, m_System.m_Bursts.Count - value);
                }
            }

            public Burst GetBurst(int index) => m_System.m_Bursts[index];

            public void SetBurst(int index, Burst burst)
            {
                if (index >= m_System.m_Bursts.Count) burstCount = index + 1;
                m_System.m_Bursts[index] = burst;
            }
        }
    }
}
