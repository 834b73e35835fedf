/*
 * Gives the pivot transform of a visibility tracker.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public interface IVisibilityTrackerView {
        Transform Pivot { get; }
    }
}
