/*
 * Answers whether a world position lies inside a warning zone.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone {
    public interface IWarningZone {
        bool IsInside(Vector3 pos);
    }
}
