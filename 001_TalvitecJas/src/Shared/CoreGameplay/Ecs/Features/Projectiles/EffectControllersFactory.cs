/*
 * Loads particle effect controllers from addressable assets once per asset GUID and keeps them for
 * the update system to enumerate. GetSystemInstance returns a loaded controller, or starts a load
 * and returns None, so callers retry on later frames. Each load runs as a coroutine on a process
 * aggregator: it loads the asset in the battleResourcesContext, waits, instantiates it at the
 * origin, grows the shared buffers for it and then publishes it. Dispose stops loads that are
 * still running and releases every loaded asset handle.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using UnityEngine;
using UnityEngine.AddressableAssets;
using global::Services.ResourcesStorageService;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    public sealed class EffectControllersFactory : System.IDisposable
    {
        private readonly IResourceContextManager _resourceContextManager;
        private readonly EapSystemsCommonData _commonData;
        private readonly IProcessAggregator _processAggregator;
        private readonly Dictionary<string, ParticleEffectController> _controllers = new ();
        private readonly Dictionary<string, IAsyncResourceRequestHandle<GameObject>> _handlers = new ();
        private readonly Dictionary<string, ICoroutineProcessor> _processes = new ();

        public EffectControllersFactory(
            IResourceContextManager resourceContextManager,
            IProcessAggregatorsFactory processAggregatorsFactory,
            EapSystemsCommonData commonData
        )
        {
            _resourceContextManager = resourceContextManager;
            _commonData = commonData;
            _processAggregator = processAggregatorsFactory.Create();
        }

        public IEnumerable<ParticleEffectController> Controllers => _controllers.Values;

        public Maybe<ParticleEffectController> GetSystemInstance(
            AssetReference reference
        )
        {
            if (_controllers.TryGetValue(reference.AssetGUID, out var controller))
            {
                return Maybe.Some(controller);
            }
            StartSystemLoading(reference);
            return Maybe<ParticleEffectController>.None;
        }

        public void StartSystemLoading(
            AssetReference reference
        )
        {
            // A GUID that is already loaded or already loading is ignored, so repeated requests
            // start only one load.
            if (_controllers.ContainsKey(reference.AssetGUID) || _processes.ContainsKey(reference.AssetGUID))
            {
                return;
            }
            var process = _processAggregator.RegisterIEnumerateProcessor(
                SystemLoadingProcess(
                    reference
                )
            );
            _processes.Add(reference.AssetGUID, process);
        }

        private IEnumerator SystemLoadingProcess(
            AssetReference reference
        )
        {
            var handler = _resourceContextManager
                .LoadAsset<GameObject>(
                    reference,
                    "battleResourcesContext"
                );
            // The handle is stored before waiting, so Dispose can release it even if the load
            // never finishes.
            _handlers.Add(reference.AssetGUID, handler);
            yield return handler.Wait();
            var controller = Object.Instantiate(
                handler.Value,
                Vector3.zero,
                Quaternion.identity
            )
                .RemoveCloneFromName().GetComponent<ParticleEffectController>();
            // Buffers are grown before the controller is published, so the update system never
            // meets a controller larger than the shared buffers.
            _commonData.UpdateDataOnNewSystem(
                controller
            );
            _controllers[reference.AssetGUID] = controller;
            // Removing the process entry marks the load as finished; from then on the controller
            // entry keeps later requests from reloading.
            _processes.Remove(reference.AssetGUID);
        }

        public void Dispose()
        {
            // Only loads still in flight remain here to be unregistered.
            foreach (var (_, process) in _processes)
            {
                _processAggregator.UnregisterIEnumerateProcessor(process);
            }
            _processes.Clear();
            foreach (var (_, handler) in _handlers)
            {
                _resourceContextManager.ReleaseAssetHolder(handler);
            }
            _handlers.Clear();
        }
    }
}
