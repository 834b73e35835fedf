/*
 * Decides whether a tracker entity tracks visibility of the given pivots.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public interface IVisibilityTrackerRestriction {
        bool TrackVisibilityOf(Contexts contexts, ClientEntity visibilityTracker, List<VisibilityPivot> pivots);
    }
}
