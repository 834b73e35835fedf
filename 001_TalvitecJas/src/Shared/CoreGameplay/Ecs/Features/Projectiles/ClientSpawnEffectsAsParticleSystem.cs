/*
 * Turns effect-as-particle spawn requests on client entities into particles emitted by loaded
 * particle systems. Each frame, every request entity is read for its effect id, its position and
 * an optional forward direction. The asset reference is resolved through the factory, and each
 * child particle system of the resulting controller emits its particles at that position. For
 * child systems that control position, the new particles are then tagged with the effect id in
 * their custom data. A request is removed once it is served or when its reference has the wrong
 * type, and kept while the factory has no instance yet. The custom-data buffer in
 * EapSystemsCommonData is scratch space reused on every call.
 */
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    public sealed class ClientSpawnEffectsAsParticleSystem : IExecuteSystem, ITearDownSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientSpawnEffectsAsParticleSystem>();
        private readonly SparseGroup<ClientEntity> _spawnRequests;
        private readonly Contexts _contexts;
        private readonly EffectControllersFactory _factory;
        private readonly EapSystemsCommonData _commonData;

        public ClientSpawnEffectsAsParticleSystem(
            Contexts contexts,
            EffectControllersFactory factory,
            EapSystemsCommonData commonData
        )
        {
            _contexts = contexts;
            _factory = factory;
            _commonData = commonData;
            _spawnRequests = new SparseGroup<ClientEntity>(
                contexts.client.GetGroup(ClientMatcher.EffectAsParticleSpawnRequest));
        }

        public void Execute()
        {
            SpawnNewParticles();
        }

        public void TearDown()
        {
            _spawnRequests.Close();
        }

        private void SpawnNewParticles()
        {
            foreach (var entity in _spawnRequests)
            {
                var request = entity.effectAsParticleSpawnRequest;
                var id = entity.effectId.id;
                var position = entity.position.value;
                // A reference of another type can never be served, so the request is dropped
                // instead of retried.
                if (!(request.systemAssetReference is AssetReference reference))
                {
                    Log.Error("Can't spawn requested effect. Reference should be an `AssetReference`. Removing "
                              + "spawn request. Entity: " +
                              $"{entity.DumpSignificantEntity(_contexts.client)}");
                    entity.RemoveEffectAsParticleSpawnRequest();
                    continue;
                }

                // When no instance is available yet, the request stays in place and is tried again
                // next frame.
                if (!_factory.GetSystemInstance(reference)
                    .TryGet(out ParticleEffectController controller))
                {
                    continue;
                }

                var forwardComponent = (ForwardComponent)entity.GetComponentOrNull(ClientComponentsLookup.Forward);
                // Without a ForwardComponent the effect uses identity rotation and a zero
                // direction, so the particles get no velocity.
                var rotation = forwardComponent != null
                    ? Quaternion.LookRotation(forwardComponent.forward)
                    : Quaternion.identity;
                var forward = forwardComponent != null ? forwardComponent.forward : Vector3.zero;
                SpawnEffect(controller, id, position, rotation, forward, request.rotateSystem);
                entity.RemoveEffectAsParticleSpawnRequest();
            }
        }

        private void SpawnEffect(
            ParticleEffectController controller,
            uint id,
            Vector3 position,
            Quaternion rotation,
            Vector3 direction,
            bool rotateSystem)
        {
            foreach (var effect in controller.ChildSystems)
            {
                // Systems rotated as a whole get the rotation on their transform. Otherwise each
                // particle carries the rotation and a tiny velocity along the direction in its
                // emit parameters.
                if (rotateSystem || effect.system.main.startRotation3D)
                {
                    effect.transform.rotation = rotation;
                    var emitParams = new ParticleSystem.EmitParams()
                    {
                        position = position,
                    };
                    effect.system.Emit(emitParams, effect.particlesForSpawn);
                }
                else
                {
                    var emitParams = new ParticleSystem.EmitParams()
                    {
                        position = position,
                        velocity = direction * 0.001f, // magic
                        rotation3D = rotation.eulerAngles,
                    };
                    effect.system.Emit(emitParams, effect.particlesForSpawn);
                }

                // Runs after Emit, so the new particles are already present in the custom data
                // read back.
                FillCustomDataForNewParticles(controller, effect, id);
            }
        }

        private void FillCustomDataForNewParticles(
            ParticleEffectController controller,
            ParticleEffectSystem effect,
            uint index
        )
        {
            if (!effect.shouldControlPosition)
            {
                return;
            }

            var amount = effect.particlesForSpawn;
            var system = effect.system;
            var customParticleDataCount =
                system.GetCustomParticleData(_commonData.customData, controller.StreamIndex);
            // Tags the first particlesForSpawn particles whose channel is not positive, which are
            // taken to be the freshly emitted ones. For example, with 10 particles, 7 already
            // tagged and particlesForSpawn at 3, the three untagged particles get the id vector
            // and the loop stops.
            for (var i = 0; i < customParticleDataCount && amount > 0; i++)
            {
                if (controller.Channel.GetChannel(_commonData.customData[i]) > 0)
                {
                    continue;
                }

                _commonData.customData[i] += controller.Channel.GetIdVector(index);
                amount--;
            }

            // Writes the whole buffer back so the added id vectors reach the particle system.
            system.SetCustomParticleData(_commonData.customData, controller.StreamIndex);
        }
    }
}
