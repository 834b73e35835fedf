/*
 * Each frame, moves the particles of position-controlled effect systems onto the entities they
 * belong to, and culls particles whose entity is gone. For every loaded controller it reads the
 * particles and one custom data stream into buffers shared through EapSystemsCommonData. It then
 * turns each particle's custom data into an effect id through the controller's channel, finds the
 * entity through the EffectId primary index, and writes the particles back. Missing ids are logged
 * with the time they were first seen, and each log entry is dropped after the longest hold time of
 * any controller.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using Talvitec.Jas.Shared.Utils;
using Unity.Collections;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    public sealed class ClientUpdateEffectsAsParticleSystem : IExecuteSystem
    {
        private readonly EffectControllersFactory _factory;
        private readonly EapSystemsCommonData _commonData;
        private readonly PrimaryEntityIndex<ClientEntity, uint> _effectIndex;

        public ClientUpdateEffectsAsParticleSystem(
            Contexts contexts,
            EffectControllersFactory factory,
            EapSystemsCommonData commonData
        )
        {
            _factory = factory;
            _commonData = commonData;
            _effectIndex = (PrimaryEntityIndex<ClientEntity, uint>)contexts.client.GetEntityIndex("EffectId");
        }

        public void Execute()
        {
            UpdateParticlesPositions();
            CleanUpObsoleteDeathLogs();
        }

        private readonly Dictionary<uint, float> _deathLog = new();
        private readonly List<uint> _obsoleteDeathLogs = new();

        private void CleanUpObsoleteDeathLogs()
        {
            foreach (var (record, time) in _deathLog)
            {
                // Example: an id first missing at time 10, with a hold time of 3, is dropped at
                // time 13 or later.
                if (UnityEngine.Time.time >= time + _commonData.MaxParticleHoldTime)
                {
                    _obsoleteDeathLogs.Add(record);
                }
            }

            // Removal happens in a second pass so that the dictionary is not modified while it is
            // being enumerated.
            foreach (var record in _obsoleteDeathLogs)
            {
                _deathLog.Remove(record);
            }

            _obsoleteDeathLogs.Clear();
        }

        private void UpdateParticlesPositions()
        {
            foreach (var controller in _factory.Controllers)
            {
                foreach (var system in controller.ChildSystems)
                {
                    UpdateProjectilesInSystem(controller, system);
                }
            }
        }

        private void UpdateProjectilesInSystem(ParticleEffectController controller, ParticleEffectSystem effect)
        {
            if (!effect.shouldControlPosition)
            {
                return;
            }
            var particleSystem = effect.system;
            // GetParticles copies at most the buffer length, and the buffer is grown to the
            // largest controller MaxParticles when each controller loads.
            var count = particleSystem.GetParticles(
                _commonData.particles
            );
            if (count == 0)
            {
                return;
            }
            particleSystem.GetCustomParticleData(
                _commonData.customData,
                controller.StreamIndex
            );
            for (int i = 0; i < count; i++)
            {
                var id = (uint) controller.Channel.GetChannel(_commonData.customData[i]);
                var projectile = _effectIndex.GetEntity(id);
                ParticleSystem.Particle particle = _commonData.particles[i];
                if (projectile is null)
                {
                    // TryAdd keeps the first time the id was seen missing, so the delay counts
                    // from then. Example: missing at 10 with a destroyDelay of 0.5, the particle
                    // is killed from 10.5 on.
                    _deathLog.TryAdd(id, UnityEngine.Time.time);
                    if (UnityEngine.Time.time >= _deathLog[id] + effect.destroyDelay)
                    {
                        // A negative remaining lifetime makes the particle system remove the
                        // particle once SetParticles runs.
                        particle.remainingLifetime = -1f;
                        _commonData.particles[i] = particle;
                    }
                    continue;
                }
                var position = projectile.position.value;
                particle.position = position;
                _commonData.particles[i] = particle;
                if (controller.DrawPositionsForDebug)
                {
                    DrawUtils.DrawPoint(position, Color.yellow, 3);
                }
            }
            // Only the first count entries are written back, so unused buffer slots are ignored.
            particleSystem.SetParticles(_commonData.particles, count);
        }
    }

    /// <summary>
    /// Buffers shared by the effect controllers factory and the update system. They only grow, and
    /// MaxParticleHoldTime keeps the largest hold time of any loaded controller.
    /// </summary>
    public sealed class EapSystemsCommonData : System.IDisposable
    {
        private const int InitialCollectionsSize = 10000;
        public NativeArray<ParticleSystem.Particle> particles = new (InitialCollectionsSize, Allocator.Persistent);
        public List<Vector4> customData = new (InitialCollectionsSize);
        public float MaxParticleHoldTime { get; private set; }

        public void UpdateDataOnNewSystem(
            ParticleEffectController controller
        )
        {
            MaxParticleHoldTime = Mathf.Max(
                MaxParticleHoldTime,
                controller.MaxParticleHoldTime
            );
            var maxParticles = controller.MaxParticles;
            if (particles.Length < maxParticles)
            {
                // The old native array is disposed before it is replaced at the larger size, so
                // its contents are dropped.
                particles.Dispose();
                particles = new NativeArray<ParticleSystem.Particle>(
                    maxParticles,
                    Allocator.Persistent
                );
            }
            if (customData.Capacity < maxParticles)
            {
                customData = new List<Vector4>(maxParticles);
            }
        }

        public void Dispose()
        {
            particles.Dispose();
        }
    }
}
