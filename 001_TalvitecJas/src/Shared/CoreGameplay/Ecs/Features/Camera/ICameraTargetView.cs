/*
 * Gives the camera pivot transform and the watch settings for a target.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface ICameraTargetView {
        Transform CameraPivot { get; }

        WatchCharacterCameraSettings WatchSettings { get; }
    }
}
