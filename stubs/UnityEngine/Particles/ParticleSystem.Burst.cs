// Stand-in for UnityEngine.ParticleSystem.Burst: particles emitted at once at a time of the cycle.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct Burst
        {
            public Burst(float time, short count) : this(time, count, count) { }

            /// <summary>
            /// The probability stays 0 here; Unity's constructors give a burst a probability of 1.
            /// </summary>
            public Burst(float time, short minCount, short maxCount) : this()
            {
                this.time = time;
                this.minCount = minCount;
                this.maxCount = maxCount;
                cycleCount = 1;
            }

            public float time { get; set; }

            public short minCount { get; set; }

            public short maxCount { get; set; }

            public int cycleCount { get; set; }

            public float repeatInterval { get; set; }

            public float probability { get; set; }
        }
    }
}
