/*
 * Answers whether a world-space position lies inside an area.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area {
    public interface IInsideAreaChecker {
        bool IsInside(Vector3 pos);
    }
}
