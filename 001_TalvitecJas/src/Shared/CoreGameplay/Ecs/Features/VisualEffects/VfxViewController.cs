/*
 * A pooled view of a visual effect that also exposes the tuning values VfxClientSystem reads into
 * its settings. On initialization it registers itself as the entity's process. Once
 * SetVirtualParent records a non-static parent, Handle moves the effect each frame to keep the
 * same local position and direction relative to that parent. The process ends when the parent is
 * gone or the view is prepared for return to the pool. Restart replays the particle systems found
 * under it from a cleared state.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects
{
    public class VfxViewController : ViewControllerBase, IPoolView, IViewController, IProcessHandler, IVfxView
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process." + nameof(VfxViewController));
        public bool isResetDirection;

        public Transform VirtualParent => _virtualParent;

        public GameObject GameObject => gameObject;
        public ObjectsPool<IPoolView> Pool { get; set; }
        public IResourceHolder ResourceHolder { get; set; }

        /// <summary>
        /// Lifetime that VfxClientSystem passes to DestroyAfter.
        /// </summary>
        public float timer = 1f;

        /// <summary>
        /// Radius of the culling sphere used for the visibility check.
        /// </summary>
        public float checkRadius = 0.2f;

        /// <summary>
        /// Beyond this camera distance, only virtual sub-views are built.
        /// </summary>
        public float checkDistance = 500f;

        /// <summary>
        /// Largest number of live effects of this asset before new requests are dropped.
        /// </summary>
        public int maxEffectsCount = 200;

        public float Timer => timer;

        public float CheckRadius => checkRadius;

        public float CheckDistance => checkDistance;

        public int MaxEffectsCount => maxEffectsCount;

        public bool IsResetDirection => isResetDirection;

        private bool _particleSystemsInitialized;
        private ParticleSystem[] _particleSystems;

        private bool _active;
        private Transform _tfm;
        private bool _virtualParentSet;
        private Transform _virtualParent;
        private Vector3 _virtualPosition;
        private Vector3 _virtualDirection;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            _active = true;
            _virtualParentSet = false;
            _tfm = transform;
            entity.ReplaceProcess(ProcessName, this);
        }

        public void SetVirtualParent(Transform virtualParent)
        {
            var virtualParentGameObject = virtualParent.gameObject;
            // A static parent is ignored, so the effect stays where it spawned and Handle keeps
            // returning Continue without moving it.
            if (virtualParentGameObject.isStatic)
            {
                return;
            }

            var tfm = _tfm;
            _virtualParent = virtualParent;
            // The current pose is stored in the parent's local space so Handle can rebuild it as
            // the parent moves.
            _virtualPosition = virtualParent.InverseTransformPoint(tfm.position);
            _virtualDirection = virtualParent.InverseTransformDirection(tfm.forward);
            _virtualParentSet = true;
        }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (!_active)
            {
                return ProcessState.Terminate;
            }

            if (!_virtualParentSet)
            {
                return ProcessState.Continue;
            }

            var virtualParent = _virtualParent;
            // A parent destroyed in Unity compares equal to null, so the process ends and the
            // effect stays in its last place.
            if (virtualParent == null)
            {
                return ProcessState.Terminate;
            }

            var tfm = _tfm;
            tfm.position = virtualParent.TransformPoint(_virtualPosition);
            tfm.forward = virtualParent.TransformDirection(_virtualDirection);
            return ProcessState.Continue;
        }

        public void Restart()
        {
            // The particle systems are looked up once and reused on later restarts.
            if (!_particleSystemsInitialized)
            {
                _particleSystems = transform.GetComponentsInChildren<ParticleSystem>();
                _particleSystemsInitialized = true;
            }

            if (_particleSystems == null)
            {
                return;
            }

            foreach (var particleSystem in _particleSystems)
            {
                particleSystem.Clear();
                particleSystem.Play();
            }
        }

        public void PrepareReturnToPool()
        {
            // Clearing _active makes the next Handle return Terminate, which ends this instance's
            // process while it sits in the pool; InitializeView sets it again on reuse.
            _active = false;
            _virtualParent = null;
        }

        public override void DestroyView()
        {
            // Destroys the whole GameObject rather than returning it to the pool.
            Object.Destroy(_tfm.gameObject);
        }
    }
}
