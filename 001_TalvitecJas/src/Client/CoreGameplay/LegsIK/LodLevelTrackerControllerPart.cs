/*
 * Computes a level of detail for an entity's IK from camera distance and an IK-count budget. It
 * re-evaluates on only one process tick out of every MaxLodLevelOrder ticks. EmbedToEntity
 * registers it as a process and captures the quality preset's IK limit. Handle advances a
 * per-instance counter and calls GetLodLevel when the counter reaches this instance's slot.
 * LodLevel holds the result, from 0 nearest up to 3 when IK is off, over budget or out of range.
 */
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Entitas;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class LodLevelTrackerControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private const int MaxLodLevelOrder = 5;
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.LodLevelTrackerControllerPart");
        /// <summary>
        /// Squared band limits for 50, 200 and 400 units. The level is the index of the first band
        /// that contains the camera distance.
        /// </summary>
        private static readonly float[] LodsSqrDist = new float[] {50 * 50, 200 * 200, 400 * 400};
        /// <summary>
        /// Static, so it is shared by every instance.
        /// </summary>
        private static int _lodLevelOrderIndex;

        public int LodLevel { get; private set; }

        private ClientEntity _entity;
        private ClientContext _clientContext;
        private ClientEntity _executeEntity;
        private Transform _myTransform;
        private int _checkIndex;
        private int _index;
        private IGroup<ClientEntity> _visibilityTrackers;
        private uint _maxIkCount;
        private Camera _camera;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _entity = entity;
            _clientContext = contexts.client;
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);
            _myTransform = transform;
            // A shared counter, incremented on each embed and masked with MaxLodLevelOrder, picks
            // the tick within the cycle on which this instance evaluates, so instances do not all
            // evaluate on the same tick.
            _lodLevelOrderIndex = ++_lodLevelOrderIndex & MaxLodLevelOrder;
            _checkIndex = _lodLevelOrderIndex;
            _visibilityTrackers = _clientContext.GetGroup(ClientMatcher.AllOf(ClientMatcher.VisibilityTracker,
                ClientMatcher.OwnerId));
            // Read once at embed time; later changes to the preset are not picked up here.
            _maxIkCount = GameQualityManager.CurrentGameQualityPreset.maxIkCharacterCount;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _executeEntity.RemoveProcess();
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            // _index cycles through 0 to 4.
            _index = (_index + 1) % MaxLodLevelOrder;
            if (_index != _checkIndex)
            {
                return ProcessState.Continue;
            }

            int lodLevel = GetLodLevel();
            if (LodLevel != lodLevel)
            {
                LodLevel = lodLevel;
            }

            return ProcessState.Continue;
        }

        private int GetLodLevel()
        {
            // Returns 0, full detail, when the transform is gone or no camera can be found.
            if (_myTransform == null)
            {
                return 0;
            }

            if (_camera == null)
            {
                // The camera is cached after the first successful lookup.
                if (!CameraComponentHelper.GetCamera(_clientContext, out _camera))
                {
                    return 0;
                }
            }

            // When IK is disabled or the entity is beyond the budget, this falls through to Length
            // (3), the lowest level.
            if (GameQualityManager.CurrentGameQualityPreset.ikEnabled && IsCorrectOrderIK())
            {
                float sqrDist = (_camera.transform.position - _myTransform.position).sqrMagnitude;
                for (int index = 0; index < LodsSqrDist.Length; index++)
                {
                    if (sqrDist <= LodsSqrDist[index])
                    {
                        // Example: a camera 120 units away gives 14400, which is above 2500 and at
                        // most 40000, so the level is 1.
                        return index;
                    }
                }
            }

            return LodsSqrDist.Length;
        }

        private bool IsCorrectOrderIK()
        {
            // An entity with no ordering counts as within the budget.
            if (!_entity.hasOrderedDistanceToCamera)
            {
                return true;
            }

            // Order numbers below maxIkCount get IK; with a limit of 4, orders 0 to 3 qualify.
            return _entity.orderedDistanceToCamera.orderNumber < _maxIkCount;
        }

        /// <summary>
        /// Relies on _camera having been cached by GetLodLevel. It tests the CharacterController
        /// bounds on the view's MonoBehaviour, and returns false for an infinite center or a zero
        /// size.
        /// </summary>
        private bool IsInFrustum()
        {
            if (!_entity.hasView)
            {
                return false;
            }

            if (_entity.view.Controller is not MonoBehaviour mono)
            {
                return false;
            }

            var planes = GeometryUtility.CalculateFrustumPlanes(_camera);
            Bounds bounds = mono.GetComponent<CharacterController>().bounds;
            if (float.IsInfinity(bounds.center.x) || float.IsInfinity(bounds.center.y) ||
                float.IsInfinity(bounds.center.z) || bounds.size == Vector3.zero)
            {
                return false;
            }

            return GeometryUtility.TestPlanesAABB(planes, bounds);
        }

        /// <summary>
        /// Returns true when the local player owns the entity. Otherwise the first tracker owned by
        /// the local player decides, and if there is no such tracker it returns false.
        /// </summary>
        private bool IsVisible()
        {
            if (!_entity.hasOwnerId)
            {
                return false;
            }

            CcgActorId actorId = _clientContext.localPlayer.Id;
            if (actorId == _entity.ownerId.Value)
            {
                return true;
            }

            foreach (ClientEntity visibilityTracker in _visibilityTrackers)
            {
                if (visibilityTracker.ownerId.Value != actorId)
                {
                    continue;
                }

                CcgEntityId entityId = _entity.entityIdentity.value;
                return visibilityTracker.visibilityTracker.IsVisible(entityId);
            }

            return false;
        }
    }
}
