/*
 * Cleanup step for boss death; it takes no arguments.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone {
    public interface IBossDeathCleanUp {
        void CleanUp();
    }
}
