/*
 * Scene component that, when asked to create meta objects, registers its three groups of spawn
 * point views into the meta context with team A, team B and no team in that order. Each group is
 * passed 0U as its third argument, along with the same meta context and id provider.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Beacons
{
    public class InitialBeaconUnityDefinition : MonoBehaviour, IMetaRootDescriptionProvider
    {
        public SpawnPointViewController[] spawnPointsTeamA;
        public SpawnPointViewController[] spawnPointsTeamB;
        public SpawnPointViewController[] spawnPointsNone;

        public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider)
        {
            SpawnPointsClientLoader.LoadSpawnPoints(spawnPointsTeamA, Team.A, 0U, metaContext, metaIdProvider);
            SpawnPointsClientLoader.LoadSpawnPoints(spawnPointsTeamB, Team.B, 0U, metaContext, metaIdProvider);
            SpawnPointsClientLoader.LoadSpawnPoints(spawnPointsNone, Team.None, 0U, metaContext, metaIdProvider);
        }
    }
}
