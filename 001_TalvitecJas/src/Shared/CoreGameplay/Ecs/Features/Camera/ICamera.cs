/*
 * Game camera facade. It switches between watching a pivot (optionally tied to an entity) and free
 * camera. Influences are added from a description, with or without parameters, and each returns an
 * id for RemoveInfluence. It also sets sensitivity, activates the dolly and stops the current
 * behaviour.
 */
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface ICamera {
        UnityEngine.Camera Camera { get; }

        void ToWatchTargetState(Transform movePivot, Maybe<ClientEntity> entityOpt, WatchCharacterCameraSettings settings);

        void ToFreeCameraState();

        int AddInfluence(ICameraInfluenceDescription influenceDescription);

        int AddInfluence(ICameraInfluenceDescription influenceDescription, InfluenceParams data);

        void SetSensitivity(float horizontal, float vertical);

        void RemoveInfluence(int id);

        void ActivateDolly();

        void StopCurrentBehaviour();
    }
}
