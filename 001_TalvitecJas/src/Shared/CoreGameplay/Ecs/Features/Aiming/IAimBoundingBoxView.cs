/*
 * Exposes the bounds of a view for aiming checks.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public interface IAimBoundingBoxView {
        Bounds GetBounds();
    }
}
