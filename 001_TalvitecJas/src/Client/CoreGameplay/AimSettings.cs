/*
 * Exposes aiming tuning values set in the Unity inspector through the IAimSettings interface. Most
 * properties return their serialized field unchanged. The magnet distance is squared on each read.
 * The adaptive target lock fields are combined into an optional HoldTargetSettings value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Meta.Engine.Core.Commons;
using NaughtyAttributes;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class AimSettings: MonoBehaviour, IAimSettings
    {
        [SerializeField] private float aimCrosshairSpeed = 450;
        public float AimCrosshairSpeed => this.aimCrosshairSpeed;

        [SerializeField] private float aimFrameMoveSpeed = 500;
        public float AimFrameMoveSpeed => this.aimFrameMoveSpeed;

        [SerializeField] private float aimFrameSizeLerp = 0.25f;
        public float AimFrameSizeLerp => this.aimFrameSizeLerp;

        [SerializeField] private float minAimFrameSize = 100;
        [SerializeField] private float maxAimFrameSize = 1000f;
        /// <summary>
        /// The property name is kept as declared; it returns minAimFrameSize.
        /// </summary>
        public float MimAimFrameSize => this.minAimFrameSize;
        public float MaxAimFrameSize => this.maxAimFrameSize;
        [SerializeField] private AimDistanceAlgo aimDistanceAlgo;
        public AimDistanceAlgo AimDistanceAlgo => this.aimDistanceAlgo;
        [SerializeField] private float aimRemoteMagnetDistance = 0.5f;
        /// <summary>
        /// Squares on each read so callers can compare it against squared distances without a
        /// square root; the default 0.5 gives 0.25.
        /// </summary>
        public float AimRemoteSqrMagnetDistance => aimRemoteMagnetDistance * aimRemoteMagnetDistance;
        [Header("Adaptive target lock")]
        [SerializeField] public bool enableAdaptiveTargetLock = true;
        [SerializeField] public float activationTime = 0.5f;
        [SerializeField] public float deactivationTime = 1f;
        [SerializeField] public float manualLockDeactivationTime = 2f;
        /// <summary>
        /// Builds a new HoldTargetSettings on every read. When enableAdaptiveTargetLock is false it
        /// returns None, so the three timing fields have no effect.
        /// </summary>
        public Maybe<HoldTargetSettings> HoldTargetSettings =>
            this.enableAdaptiveTargetLock 
               ? Maybe.Some(new HoldTargetSettings(this.activationTime, this.deactivationTime, this.manualLockDeactivationTime)) 
               : Maybe<HoldTargetSettings>.None;
    }
}
