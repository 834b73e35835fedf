// Stand-in for UnityEngine.ParticleSystem.EmitParams: start values that override the main module's for an Emit call.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct EmitParams
        {
            private Vector3 m_Position;
            private Vector3 m_Velocity;
            private float m_StartLifetime;
            private float m_StartSize;
            private Color32 m_StartColor;
            internal bool m_PositionSet;
            internal bool m_VelocitySet;
            internal bool m_StartLifetimeSet;
            internal bool m_StartSizeSet;
            internal bool m_StartColorSet;

            public Vector3 position
            {
                get => m_Position;
                set { m_Position = value; m_PositionSet = true; }
            }

            public Vector3 velocity
            {
                get => m_Velocity;
                set { m_Velocity = value; m_VelocitySet = true; }
            }

            public float startLifetime
            {
                get => m_StartLifetime;
                set { m_StartLifetime = value; m_StartLifetimeSet = true; }
            }

            public float startSize
            {
                get => m_StartSize;
                set { m_StartSize = value; m_StartSizeSet = true; }
            }

            public Color32 startColor
            {
                get => m_StartColor;
                set { m_StartColor = value; m_StartColorSet = true; }
            }

            /// <summary>
            /// Setting rotation3D marks nothing here, unlike the start values above. In Unity,
            /// setting it also flags the rotation as overridden for Emit.
            /// </summary>
            public Vector3 rotation3D { get; set; }
        }
    }
}
