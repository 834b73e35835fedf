// Stand-in for UnityEngine.ParticleSystem.MinMaxGradient: a colour given as a constant or a gradient.
using System;

namespace UnityEngine
{
    public partial class ParticleSystem
    {
        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) : this()
            {
                colorMin = colorMax = color;
            }

            public MinMaxGradient(Gradient gradient) : this()
            {
                gradientMax = gradient;
            }

            public Color color
            {
                get => colorMax;
                set => colorMin = colorMax = value;
            }

            public Color colorMin { get; set; }

            public Color colorMax { get; set; }

            public Gradient gradient
            {
                get => gradientMax;
                set => gradientMax = value;
            }

            public Gradient gradientMax { get; set; }

            /// <summary>
            /// Uses gradientMax whenever it is set; Unity chooses between colour and gradient by a
            /// mode that this stub doesn't keep.
            /// </summary>
            public Color Evaluate(float time) => gradientMax != null ? gradientMax.Evaluate(time) : colorMax;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
