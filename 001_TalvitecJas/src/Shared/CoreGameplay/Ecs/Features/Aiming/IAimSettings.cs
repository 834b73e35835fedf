/*
 * Crosshair and aim frame tuning: crosshair and frame move speeds, frame size lerp with minimum
 * and maximum size, a remote magnet distance, the distance algorithm, and optional hold-target
 * settings.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public interface IAimSettings {
        float AimCrosshairSpeed { get; }
        float AimFrameMoveSpeed { get; }
        float AimFrameSizeLerp { get; }
        float MimAimFrameSize { get; }
        float MaxAimFrameSize { get; }
        float AimRemoteSqrMagnetDistance { get; }
        AimDistanceAlgo AimDistanceAlgo { get; }
        Maybe<HoldTargetSettings> HoldTargetSettings { get; }
    }
}
