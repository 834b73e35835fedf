/*
 * List of visibility pivots and a center point for a visible member.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public interface IVisibilityMemberView {
        List<VisibilityPivot> Pivots { get; }
        Vector3 Center { get; }
    }
}
