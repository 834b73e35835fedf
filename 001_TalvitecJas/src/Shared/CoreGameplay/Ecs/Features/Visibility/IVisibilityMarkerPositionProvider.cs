/*
 * Gives the pivot transform for a visibility marker's position.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public interface IVisibilityMarkerPositionProvider {
        Transform Pivot { get; }
    }
}
