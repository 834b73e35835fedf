// Stand-in for UnityEngine.ParticleSystem.EmissionModule: the emission rate and bursts; writes go through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }

            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }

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

            public void SetBursts(Burst[] bursts)
            {
                m_System.m_Bursts.Clear();
                m_System.m_Bursts.AddRange(bursts);
            }

            public int GetBursts(Burst[] bursts)
            {
                var count = Mathf.Min(bursts.Length, m_System.m_Bursts.Count);
                m_System.m_Bursts.CopyTo(0, bursts, 0, count);
                return count;
            }
        }
    }
}
