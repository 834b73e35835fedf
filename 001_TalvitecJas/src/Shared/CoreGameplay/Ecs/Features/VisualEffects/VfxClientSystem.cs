/*
 * Turns VfxRequest entities into visual effects with a one-frame delay. Execute first spawns what
 * was queued on the previous frame and then queues this frame's requests. Queuing copies each
 * request into parallel arrays of bounding spheres and DeferredEffect records, destroys the
 * request, and hands the spheres to a Unity CullingGroup. Spawning then handles each record in one
 * of three ways: it drops it once the per-asset cap of live Vfx entities is reached, builds only
 * virtual sub-views when the effect is off-screen or beyond the settings distance, or creates a
 * full view that destroys itself after the settings time. Settings are read once per effect name
 * from a temporary view and then cached.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using Logger = Talvitec.Jas.Shared.Logging.LogCompanion;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects
{
    public class VfxClientSystem : IExecuteSystem, ITearDownSystem
    {
        /// <summary>
        /// This is the starting length of both parallel arrays. They grow when a frame has more
        /// requests than fit, and they never shrink.
        /// </summary>
        private const int InitialCapacity = 100;

        private static readonly ILog Log = LogManager.CreateLog<VfxClientSystem>();

        private readonly Contexts _contexts;
        private readonly IViewService _viewService;
        private readonly IGroup<ClientEntity> _requestedEffects;
        /// <summary>
        /// This is the buffer passed to IterateOver while requests are destroyed. Execute's finally
        /// block clears it so it drops its entity references.
        /// </summary>
        private readonly List<ClientEntity> _requestedEffectsIterator;
        private readonly Dictionary<string, VfxSettings> _vfxSettings;
        /// <summary>
        /// Holds live effect counts per asset name. It is rebuilt from _vfxActive at the start of
        /// each spawning pass and raised for every effect spawned in that pass, so the cap also
        /// counts effects created earlier in the same loop.
        /// </summary>
        private readonly Dictionary<string, int> _vfxActiveCount;
        private readonly IGroup<ClientEntity> _vfxActive;

        /// <summary>
        /// The culling group is created on the first frame that has requests and a camera, and
        /// TearDown disposes it.
        /// </summary>
        private CullingGroup _cullingGroup;
        private BoundingSphere[] _boundingSpheres;
        private DeferredEffect[] _deferredEffects;
        /// <summary>
        /// The number of valid slots filled by the last scheduling pass. Zero means nothing is
        /// waiting to be spawned.
        /// </summary>
        private int _deferredHitsCount;

        public VfxClientSystem(Contexts contexts, IViewService viewService)
        {
            _contexts = contexts;
            _viewService = viewService;
            _requestedEffects = contexts.client.GetGroup(ClientMatcher.VfxRequest);
            _requestedEffectsIterator = new List<ClientEntity>();
            _vfxSettings = new Dictionary<string, VfxSettings>();
            _boundingSpheres = new BoundingSphere[InitialCapacity];
            _deferredEffects = new DeferredEffect[InitialCapacity];
            _vfxActiveCount = new Dictionary<string, int>(StringComparer.Ordinal);
            _vfxActive = contexts.client.GetGroup(ClientMatcher.Vfx);
        }

        public void Execute()
        {
            // Spawning has to come before scheduling, because scheduling overwrites the same
            // sphere and record slots that the pending pass still reads.
            try
            {
                CreateScheduledEffects();
                ScheduleVisualEffectsToNextFrame();
            }
            finally
            {
                _requestedEffectsIterator.Clear();
            }
        }

        public void TearDown()
        {
            // The null check and the reset let TearDown run more than once without disposing
            // twice.
            if (_cullingGroup == null) return;
            _cullingGroup.Dispose();
            _cullingGroup = null;
        }

        private void CreateScheduledEffects()
        {
            try
            {
                // A non-zero count means a camera existed when these records were queued. The
                // finally block resets the count, so each record is used only once, even if a
                // spawn throws.
                var count = _deferredHitsCount;
                if (count == 0) return;
                CollectActiveEffectsStatistics();
                var contexts = _contexts;
                var cameraPosition = _contexts.client.camera.Camera.Camera.transform.position;
                var cullingGroup = _cullingGroup;
                var deferredEffects = _deferredEffects;
                var boundingSpheres = _boundingSpheres;
                for (var i = 0; i < count; i++)
                {
                    ref var deferredEffect = ref deferredEffects[i];
                    var effectName = deferredEffect.effectName;
                    var vfxSettings = deferredEffect.settings;
                    var gameObject = deferredEffect.gameObject;
                    // The sphere position is the request's world position, stored at the same
                    // index as the record.
                    var position = boundingSpheres[i].position;

                    var sqrCameraDistance = (cameraPosition - position).sqrMagnitude;

                    // When the asset already has MaxEffectsCount live effects, the record is
                    // dropped with no virtual view either. For example, with a cap of 200 and 200
                    // live effects, nothing is built.
                    if (_vfxActiveCount.TryGetValue(effectName, out var effectsCount) &&
                        effectsCount >= vfxSettings.MaxEffectsCount)
                    {
                        // Every branch clears the record's GameObject so the array does not keep a
                        // scene object referenced until the slot is reused.
                        deferredEffect.gameObject = null;
                    }
                    else if (!cullingGroup.IsVisible(i))
                    {
                        CreateVirtual(contexts, ref deferredEffect, vfxSettings, gameObject);
                        deferredEffect.gameObject = null;
                    }
                    else if (sqrCameraDistance >= vfxSettings.SqrDistance)
                    {
                        CreateVirtual(contexts, ref deferredEffect, vfxSettings, gameObject);
                        deferredEffect.gameObject = null;
                    }
                    else
                    {
                        GetDeferredEffectParams(gameObject, ref deferredEffect, out var effectPosition,
                            out var effectNormal, out var effectOwner);
                        // The Vfx component added below is what _vfxActive groups on, so this
                        // effect counts toward the cap on later passes.
                        var effectEntity = _contexts.client.CreateEntity();
                        var viewController =
                            _viewService.CreateVfx(_contexts, effectEntity, effectName, effectPosition, effectNormal,
                                effectOwner);
                        effectEntity.ReplaceVfx(effectName);
                        effectEntity.ReplaceView(viewController);
                        effectEntity.DestroyAfter(vfxSettings.Time);
                        // The count is raised right away so later records in this loop see the new
                        // effect.
                        IncreaseActiveEffectsCount(effectName);
                        deferredEffect.gameObject = null;
                    }
                }
            }
            finally
            {
                _deferredHitsCount = 0;
            }
        }

        private void CollectActiveEffectsStatistics()
        {
            // Counts are rebuilt from scratch each pass, so effects destroyed since the last pass
            // no longer count.
            _vfxActiveCount.Clear();
            if (_vfxActive.count == 0)
            {
                return;
            }

            foreach (var vfxEntity in _vfxActive)
            {
                var vfxName = vfxEntity.vfx.asset;
                IncreaseActiveEffectsCount(vfxName);
            }
        }

        private void IncreaseActiveEffectsCount(string vfxAsset)
        {
            if (!_vfxActiveCount.TryGetValue(vfxAsset, out int count))
            {
                _vfxActiveCount.Add(vfxAsset, 1);
                return;
            }

            _vfxActiveCount[vfxAsset] = count + 1;
        }

        /// <summary>
        /// Builds a view-less entity at the effect position for the settings' virtual sub-views. If
        /// any InitVirtual returns true, the entity lives for the settings time; otherwise it is
        /// destroyed at once. With no virtual views, nothing is created.
        /// </summary>
        private static void CreateVirtual(Contexts contexts, ref DeferredEffect deferredEffect,
            VfxSettings vfxSettings, GameObject gameObject)
        {
            var virtualViews = vfxSettings.VirtualViews;
            var virtualViewsLength = virtualViews.Length;
            if (virtualViewsLength == 0)
            {
                return;
            }
            GetDeferredEffectParams(gameObject, ref deferredEffect, out var effectPosition, out _, out _);
            var entity = contexts.client.CreateEntity();
            entity.AddPosition(effectPosition);
            var shouldDestroy = false;
            for (var i = 0; i < virtualViewsLength; i++)
            {
                // The non-short-circuiting |= makes sure every sub-view is initialised, even after
                // one has already returned true.
                shouldDestroy |= virtualViews[i].InitVirtual(contexts, entity);
            }

            if (shouldDestroy)
            {
                entity.DestroyAfter(vfxSettings.Time);
            }
            else
            {
                entity.Destroy();
            }
        }

        /// <summary>
        /// When the record had an owner, the position and normal stored in the owner's local space
        /// are converted back through its current transform, so the effect follows an owner that
        /// moved during the delay frame. Without one, the recorded world values are used.
        /// </summary>
        private static void GetDeferredEffectParams(GameObject gameObject, ref DeferredEffect deferredEffect,
            out Vector3 position, out Vector3 normal, out GameObject owner)
        {
            var effectNormal = deferredEffect.settings.IsResetDirection ? Vector3.zero : deferredEffect.normal;
            // An owner destroyed since queuing compares equal to null in Unity, so the world
            // values stored at queue time are the fallback.
            if (gameObject == null)
            {
                position = deferredEffect.worldPosition;
                // IsResetDirection forces a zero normal in both branches.
                normal = deferredEffect.settings.IsResetDirection ? Vector3.zero : deferredEffect.worldNormal;
                owner = null;
                return;
            }

            var tfm = gameObject.transform;
            position = tfm.TransformPoint(deferredEffect.position);
            normal = tfm.TransformDirection(effectNormal);
            owner = gameObject;
        }

        private void ScheduleVisualEffectsToNextFrame()
        {
            var requestedEffects = _requestedEffects;
            var effectsCount = requestedEffects.count;
            if (effectsCount == 0) return;

            var cullingGroup = _cullingGroup;
            // Without a camera, the method returns before the loop, so the requests are neither
            // copied nor destroyed and are tried again next frame.
            if (cullingGroup == null)
            {
                var gameContext = _contexts.client;
                if (!gameContext.hasCamera)
                {
                    return;
                }

                var camera = gameContext.camera.Camera.Camera;
                cullingGroup = new CullingGroup {targetCamera = camera};
                _cullingGroup = cullingGroup;
            }

            var effectCapacity = _boundingSpheres.Length;
            // Both arrays grow to twice the request count. For example, 150 requests against a
            // capacity of 100 resize them to 300.
            if (effectsCount > effectCapacity)
            {
                var newCapacity = effectsCount * 2;
                Array.Resize(ref _boundingSpheres, newCapacity);
                Array.Resize(ref _deferredEffects, newCapacity);
            }

            var boundingSpheres = _boundingSpheres;
            var deferredEffects = _deferredEffects;

            var index = 0;
            foreach (var vfxEntity in _requestedEffects.IterateOver(_requestedEffectsIterator))
            {
                var vfxRequest = vfxEntity.vfxRequest;
                var effectName = vfxRequest.effectName;
                var vfxSettings = GetVfxSetting(effectName);

                // Index i links the sphere and the record that CreateScheduledEffects reads
                // together.
                ref var boundingSphere = ref boundingSpheres[index];
                boundingSphere.position = vfxRequest.position;
                boundingSphere.radius = vfxSettings.Radius;

                var gameObject = vfxRequest.gameObject;

                ref var deferredEffect = ref deferredEffects[index];
                deferredEffect.effectName = effectName;
                deferredEffect.settings = vfxSettings;
                deferredEffect.worldPosition = vfxRequest.position;
                deferredEffect.worldNormal = vfxRequest.normal;
                // With an owner, the position and normal are stored in its local space. The world
                // values are kept as well for the case where the owner is gone by spawn time.
                if (gameObject == null)
                {
                    deferredEffect.position = vfxRequest.position;
                    deferredEffect.normal = vfxRequest.normal;
                    deferredEffect.gameObject = null;
                }
                else
                {
                    var tfm = gameObject.transform;
                    deferredEffect.position = tfm.InverseTransformPoint(vfxRequest.position);
                    deferredEffect.normal = tfm.InverseTransformDirection(vfxRequest.normal);
                    deferredEffect.gameObject = gameObject;
                }

                DestroyVfxRequest(vfxEntity, vfxRequest);
                index++;
            }

            // The whole array is passed, and the count limits the culling group to this frame's
            // entries.
            cullingGroup.SetBoundingSpheres(boundingSpheres);
            cullingGroup.SetBoundingSphereCount(effectsCount);
            _deferredHitsCount = effectsCount;
        }

        private static void DestroyVfxRequest(ClientEntity entity, VfxRequest request)
        {
            // The GameObject reference is cleared before the entity is destroyed, so the component
            // instance does not keep the scene object referenced.
            request.gameObject = null;
            entity.Destroy();
        }

        /// <summary>
        /// The settings for each name are cached after the first lookup. That lookup spawns a
        /// throwaway view at the origin, reads its IVfxView values and sub-views, and then destroys
        /// the view and its entity. A view that is not an IVfxView gets DefaultVfxSettings, which
        /// are cached too, so the warning is logged once per name.
        /// </summary>
        private VfxSettings GetVfxSetting(string effectName)
        {
            if (_vfxSettings.TryGetValue(effectName, out var vfxSetting))
            {
                return vfxSetting;
            }

            var ent = _contexts.client.CreateEntity();
            var tempView = _viewService.CreateVfx(_contexts, ent, effectName, Vector3.zero, Vector3.zero, null);
            var virtualViews = ((MonoBehaviour)tempView).GetComponents<IVirtualSubView>();
            if (tempView is IVfxView vfxView)
            {
                vfxSetting = new VfxSettings(
                    vfxView.Timer,
                    vfxView.CheckRadius,
                    vfxView.CheckDistance,
                    vfxView.MaxEffectsCount,
                    virtualViews ?? Array.Empty<IVirtualSubView>(),
                    vfxView.IsResetDirection);
            }
            else
            {
                Logger.Warn(Log,
                    $"Created visual effect is not a {nameof(IVfxView)} (vfx_name={effectName})");
                vfxSetting = DefaultVfxSettings;
            }

            _viewService.DestroyView(ent, tempView);
            ent.Destroy();
            _vfxSettings.Add(effectName, vfxSetting);
            return vfxSetting;
        }

        /// <summary>
        /// Immutable per-effect settings. The distance is squared once here so per-frame checks
        /// compare squared values.
        /// </summary>
        private class VfxSettings
        {
            public readonly float Time;

            public readonly float Radius;

            public readonly float SqrDistance;

            public readonly int MaxEffectsCount;

            public readonly IVirtualSubView[] VirtualViews;

            public readonly bool IsResetDirection;

            public VfxSettings(float time, float radius, float distance, int maxEffectsCount,
                IVirtualSubView[] virtualViews, bool isResetDirection)
            {
                Time = time;
                Radius = radius;
                SqrDistance = distance * distance;
                MaxEffectsCount = maxEffectsCount;
                VirtualViews = virtualViews;
                IsResetDirection = isResetDirection;
            }
        }

        /// <summary>
        /// Fallback values: lifetime 1, radius 0.2, distance 500 (stored as 250000), cap 200, and
        /// no virtual sub-views.
        /// </summary>
        private static readonly VfxSettings DefaultVfxSettings = new VfxSettings(1f, 0.2f, 500,
            200, Array.Empty<IVirtualSubView>(), false);

        /// <summary>
        /// position and normal are in the GameObject's local space when one is set and in world
        /// space otherwise; worldPosition and worldNormal are always in world space.
        /// </summary>
        private struct DeferredEffect
        {
            public string effectName;

            public Vector3 position;

            public Vector3 normal;

            public GameObject gameObject;

            public VfxSettings settings;

            public Vector3 worldPosition;

            public Vector3 worldNormal;
        }
    }
}
