/*
 * Rotates the wheel transform about wheelDirection by the track's DeltaPosition converted to
 * degrees (360 times distance over the circumference 2*pi*radius), so the wheel rolls in step with
 * the track. Init precomputes the reciprocal circumference: radius 0.5 gives about 3.14, so a
 * 0.314 move turns 36 degrees. Updates are skipped above LOD 2 or when DeltaPosition is near zero.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleTrackWheel : BaseCorrector, ICorrectorLodLevel
    {
        private const int MaxLodLevel = 2;
        [SerializeField] private Transform body;
        [SerializeField] private float radius = 1;
        [SerializeField] private Vector3 wheelDirection;
        [SerializeField] private VehicleTrack vehicleTrack;
        private float _wheelLengthReverse;
        private int _lodLevel;
        private const float DeltaBorder = 0.0001f;

        public override int Priority => 5;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _wheelLengthReverse = 1f / (2 * Mathf.PI * radius);
        }

        public override void CustomUpdate(float deltaTime)
        {
            if (_lodLevel > MaxLodLevel || vehicleTrack.DeltaPosition.AlmostZero(DeltaBorder))
            {
                return;
            }

            body.Rotate(wheelDirection, 360 * vehicleTrack.DeltaPosition * _wheelLengthReverse);
        }

        /// <summary>
        /// Draws a blue sphere of the wheel radius at the pivot in the editor, which helps when
        /// tuning the radius.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (body == null)
            {
                return;
            }

            var pivotPos = body.position;

            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(pivotPos, radius);
        }

        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }
    }
}
