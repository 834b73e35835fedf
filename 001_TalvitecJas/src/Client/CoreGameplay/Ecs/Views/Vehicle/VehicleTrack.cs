/*
 * Scrolls the texture offsets of the track materials by how far the body moved horizontally along
 * the root's local z axis on each CustomUpdate. It publishes that distance as DeltaPosition, which
 * VehicleTrackWheel reads to spin its wheels. Scrolling stops, and DeltaPosition is zero, above
 * LOD 2, for tiny moves, or when no ground source reports contact. Store and Restore keep the last
 * sample as an offset from the entity position, so sampling resumes relative to a restored
 * position. Init must run before updates.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleTrack : BaseCorrector, IPhysicsPart, ICorrectorLodLevel
    {
        private const int MaxLodLevel = 2;
        [SerializeField] private Transform body;
        [SerializeField] private Transform root;
        [SerializeField] private float speed = 1;

        /// <summary>
        /// UV scroll per unit of local forward movement, scaled by speed; (0, 1) with speed 1 and a
        /// 0.2 move shifts the offset 0.2 along v.
        /// </summary>
        [SerializeField] private Vector2 uvDirection;
        /// <summary>
        /// The track counts as grounded if any IOnGroundSimpleData found on these objects reports
        /// OnGround.
        /// </summary>
        [SerializeField] private GameObject[] onGroundDataSource;
        [SerializeField] private Renderer[] trackRenderers;

        private Vector3 _lastPosition;
        private IOnGroundSimpleData[] _onGroundSimpleData;
        private Material[] _trackMaterials;
        private int _lodLevel;
        /// <summary>
        /// Compared against the squared move, so moves shorter than about 0.00316 units are
        /// ignored.
        /// </summary>
        private const float DeltaBorder = 0.000010f;
        public override int Priority => 8;
        /// <summary>
        /// Signed root-local forward distance moved in the latest update; zero when the update was
        /// skipped.
        /// </summary>
        public float DeltaPosition { get; private set; }

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _onGroundSimpleData = new IOnGroundSimpleData[onGroundDataSource.Length];
            for (int i = 0; i < _onGroundSimpleData.Length; i++)
            {
                _onGroundSimpleData[i] = onGroundDataSource[i].GetComponent<IOnGroundSimpleData>();
            }

            _trackMaterials = new Material[trackRenderers.Length];
            for (int i = 0; i < _trackMaterials.Length; i++)
            {
                // Renderer.material gives each renderer its own material instance, so the offsets
                // do not change the shared asset.
                _trackMaterials[i] = trackRenderers[i].material;
            }
            
            _lastPosition = body.position.ToLateral();
        }

        public override void CustomUpdate(float deltaTime)
        {
            var position = body.position.ToLateral();
            var deltaPosition = position - _lastPosition;
            // _lastPosition is updated before the skip checks, so distance moved during a skipped
            // update is dropped rather than applied later.
            _lastPosition = position;
            if (_lodLevel > MaxLodLevel || deltaPosition.sqrMagnitude < DeltaBorder || !IsOnGround())
            {
                DeltaPosition = 0;
                return;
            }
            
            UpdateMaterials(deltaPosition);
        }

        private void UpdateMaterials(Vector3 deltaPosition)
        {
            var localDelta = root.InverseTransformVectorWithLength(deltaPosition);
            DeltaPosition = localDelta.z;
            
            var move = this.uvDirection * speed * localDelta.z;
            foreach (var mat in _trackMaterials)
            {
                mat.mainTextureOffset += move;
            }
        }
        
        private bool IsOnGround()
        {
            foreach (var dataSource in _onGroundSimpleData)
            {
                if (dataSource.OnGround)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Saves the offset from the entity's position to the last sample, creating the state
        /// object on first use.
        /// </summary>
        public void Store(ClientEntity rootEntity, ref IPhysicsPartState state)
        {
            var trackState = state as WheelState;
            if (trackState == null)
            {
                trackState = new WheelState();
                state = trackState;
            }
            
            var worldPosition = rootEntity.position.value;
            trackState.positionOffset = worldPosition - _lastPosition;
        }
        
        /// <summary>
        /// Expects a state produced by Store; the cast throws for any other state type.
        /// </summary>
        public void Restore(ClientEntity rootEntity, IPhysicsPartState state)
        {
            var trackState = (WheelState) state;

            var worldPosition = rootEntity.position.value;
            _lastPosition = (worldPosition - trackState.positionOffset).ToLateral();
        }

        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }

        private class WheelState : IPhysicsPartState
        {
            public Vector3 positionOffset;
        }
    }
}
