/*
 * One visibility ray check: the target id, which pivot is checked and that pivot's data, the cast
 * start point, direction and distance, and the hit scan handle tied to the check.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public struct VisibilityCheckData {
        public CcgEntityId checkTargetId;
        public int pivotIndex;
        public VisibilityPivot pivot;

        public UnityEngine.Vector3 startCastPoint;
        public UnityEngine.Vector3 direction;
        public float castDistance;
        
        public HitScanHandle handler;
    }
}
