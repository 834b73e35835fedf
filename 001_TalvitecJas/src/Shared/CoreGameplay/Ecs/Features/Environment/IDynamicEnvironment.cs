/*
 * Moving environment piece with a transform and a snap-volume collider; Move returns a position
 * for a given object time.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment {
    public interface IDynamicEnvironment {
        Transform Transform { get; }
        Collider SnapVolume { get; }

        Vector3 Move(float objectTime);
    }
}
