// Stand-in for UnityEngine.ParticleSystem: a particle emitter as plain simulation state. Emit adds particles at the
// Transform with the main module's start values; the frame loop ages and moves them and drops the dead ones; Play emits
// the bursts and rate while playing. Nothing is drawn.
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public partial class ParticleSystem : Component, IEngineUpdate
    {
        private readonly List<Particle> m_Particles = new List<Particle>();
        private readonly List<Vector4>[] m_Custom = { new List<Vector4>(), new List<Vector4>() };
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal int m_MaxParticles = 1000;
        internal MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        internal MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        internal MinMaxCurve m_StartSizeX = new MinMaxCurve(1f);
        internal MinMaxCurve m_StartSizeY = new MinMaxCurve(1f);
        internal MinMaxCurve m_StartSizeZ = new MinMaxCurve(1f);
        internal bool m_StartRotation3D;
        internal MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        internal float m_SimulationSpeed = 1f;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        internal readonly List<Burst> m_Bursts = new List<Burst>();
        internal bool m_ColorOverLifetimeEnabled;
        internal MinMaxGradient m_ColorOverLifetime = new MinMaxGradient(Color.white);
        internal bool m_SizeOverLifetimeEnabled;
        internal MinMaxCurve m_SizeOverLifetime = new MinMaxCurve(1f);
        internal readonly List<ParticleSystem> m_SubEmitters = new List<ParticleSystem>();
        private float m_EmitAccumulator;
        private bool m_Paused;

        public bool isPlaying { get; private set; }

        public float time { get; set; }

        public MainModule main => new MainModule(this);

        public EmissionModule emission => new EmissionModule(this);

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(this);

        public SubEmittersModule subEmitters => new SubEmittersModule(this);

        private IEnumerable<ParticleSystem> WithChildren(bool withChildren)
            => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (var ps in WithChildren(withChildren))
            {
                if (!ps.isPlaying) ps.time = 0f;
                ps.isPlaying = true;
                ps.m_Paused = false;
                ps.EmitBursts(-1f, 0f);
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in WithChildren(withChildren))
            {
                ps.isPlaying = false;
                ps.m_Paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.Clear(false);
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (var ps in WithChildren(withChildren))
            {
                ps.isPlaying = false;
                ps.m_Paused = true;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (var ps in WithChildren(withChildren))
            {
                ps.m_Particles.Clear();
                ps.m_Custom[0].Clear();
                ps.m_Custom[1].Clear();
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (var ps in WithChildren(withChildren))
                if (ps.isPlaying || ps.m_Particles.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// Clears and steps each system but keeps its play state, so a system that isn't playing
        /// only ages its particles; Unity's Simulate restarts emission at time 0 and leaves the
        /// system paused.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (var ps in WithChildren(withChildren))
            {
                if (restart) ps.Clear(false);
                ps.Step(t);
            }
        }

        public void Emit(int count)
        {
            for (var i = 0; i < count; i++) Spawn(new EmitParams());
        }

        public void Emit(EmitParams emitParams, int count)
        {
            for (var i = 0; i < count; i++) Spawn(emitParams);
        }

        private void Spawn(EmitParams p)
        {
            if (m_Particles.Count >= m_MaxParticles) return;
            // Evaluate with one argument lerps with factor 1, so a TwoConstants lifetime always
            // gives constantMax, and size and colour are read at 0; Unity picks a random value in
            // the range for each particle.
            var lifetime = p.m_StartLifetimeSet ? p.startLifetime : m_StartLifetime.Evaluate(time / Mathf.Max(1e-6f, m_Duration));
            m_Particles.Add(new Particle
            {
                position = p.m_PositionSet ? p.position : transform.position,
                velocity = p.m_VelocitySet ? p.velocity : transform.forward * m_StartSpeed.Evaluate(0f),
                rotation3D = p.rotation3D,
                startLifetime = lifetime,
                remainingLifetime = lifetime,
                startSize = p.m_StartSizeSet ? p.startSize : m_StartSize.Evaluate(0f),
                startColor = p.m_StartColorSet ? p.startColor : m_StartColor.Evaluate(0f),
            });
            m_Custom[0].Add(Vector4.zero);
            m_Custom[1].Add(Vector4.zero);
        }

        /// <summary>
        /// Emits only minCount, once per burst; Unity picks a count between minCount and maxCount,
        /// applies probability and repeats cycleCount times at repeatInterval.
        /// </summary>
        private void EmitBursts(float from, float to)
        {
            if (!m_EmissionEnabled) return;
            foreach (var burst in m_Bursts)
                if (burst.time > from && burst.time <= to) Emit(burst.minCount);
        }

        private void Step(float deltaTime)
        {
            deltaTime *= m_SimulationSpeed;
            for (var i = m_Particles.Count - 1; i >= 0; i--)
            {
                var p = m_Particles[i];
                p.remainingLifetime -= deltaTime;
                if (p.remainingLifetime <= 0f)
                {
                    m_Particles.RemoveAt(i);
                    m_Custom[0].RemoveAt(i);
                    m_Custom[1].RemoveAt(i);
                    continue;
                }
                p.position += p.velocity * deltaTime;
                m_Particles[i] = p;
            }
            if (!isPlaying) return;
            var previous = time;
            time += deltaTime;
            if (m_EmissionEnabled)
            {
                // The rate is read at time 0, so a curve rate acts as a constant here; Unity
                // evaluates it at the system's normalized time.
                m_EmitAccumulator += m_RateOverTime.Evaluate(0f) * deltaTime;
                var whole = (int)m_EmitAccumulator;
                m_EmitAccumulator -= whole;
                Emit(whole);
            }
            EmitBursts(previous, time);
            if (time >= m_Duration)
            {
                if (m_Loop)
                {
                    time -= m_Duration;
                    EmitBursts(-1f, time);
                }
                else isPlaying = false;
            }
        }

        void IEngineUpdate.EngineUpdate(float deltaTime) => Step(deltaTime);

        public int GetParticles(Particle[] particles)
        {
            var count = Mathf.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, count);
            return count;
        }

        public int GetParticles(NativeArray<Particle> particles)
        {
            var count = Mathf.Min(particles.Length, m_Particles.Count);
            for (var i = 0; i < count; i++) particles[i] = m_Particles[i];
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            for (var i = 0; i < size; i++) m_Particles.Add(particles[i]);
            ResizeCustom();
        }

        public void SetParticles(Particle[] particles) => SetParticles(particles, particles.Length);

        public void SetParticles(NativeArray<Particle> particles, int size)
        {
            m_Particles.Clear();
            for (var i = 0; i < size; i++) m_Particles.Add(particles[i]);
            ResizeCustom();
        }

        private void ResizeCustom()
        {
            foreach (var list in m_Custom)
            {
                while (list.Count < m_Particles.Count) list.Add(Vector4.zero);
                if (list.Count > m_Particles.Count) list.RemoveRange(m_Particles.Count, list.Count - m_Particles.Count);
            }
        }

        public int GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            customData.Clear();
            customData.AddRange(m_Custom[(int)streamIndex]);
            return customData.Count;
        }

        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            var list = m_Custom[(int)streamIndex];
            for (var i = 0; i < list.Count && i < customData.Count; i++) list[i] = customData[i];
        }
    }
}
