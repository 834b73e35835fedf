/*
 * Client-side component carrying three independent boolean flags for a beacon: ally, enemy and
 * under contest.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    [Client]
    public class BeaconClientStateComponent :IComponent
    {
        public bool isAlly;
        public bool isEnemy;
        public bool isUnderContest;
    }
}
