/*
 * Creates one meta entity per spawn point view, carrying a fresh meta id, the beacon id, the world
 * position and a facing direction. A null or empty array creates nothing.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints {
    public static class SpawnPointsClientLoader {
        public static void LoadSpawnPoints(SpawnPointViewController[] spawnPoints, Team team, uint beaconId,
            MetaContext contexts, IMetaIdProvider metaIdProvider) {
            if (spawnPoints == null || spawnPoints.Length == 0) {
                return;
            }

            foreach (SpawnPointViewController spawnPoint in spawnPoints) {
                MetaEntity spawnPointEntity = contexts.CreateEntity();
                spawnPointEntity.AddMetaId(metaIdProvider.Next());
                spawnPointEntity.ReplaceSpawnPoint(beaconId);
                spawnPointEntity.AddPosition(spawnPoint.transform.position);

                Vector3 forward = spawnPoint.transform.forward;
                // Drops the vertical part without normalising: forward (0.6, 0.8, 0) becomes (0.6,
                // 0, 0), with length 0.6.
                spawnPointEntity.AddDirection(new Vector3(forward.x, 0, forward.z));
                // Only teams A and B are stored; any other value leaves the entity without a Team
                // component.
                if (team == Team.A || team == Team.B) {
                    spawnPointEntity.AddTeam(team);
                }
            }
        }
    }
}
