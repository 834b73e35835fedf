/*
 * Behavior-tree condition that takes the beacon id from a shared variable, looks it up in both the
 * client and server contexts, and checks it against three tri-state filters. Ownership comes from
 * the server's beacon state and the contest flag from the client's state, so both entities must
 * exist.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Beacons")]
    public class AiCheckBeacon : AiEcsActionBase
    {
        public SharedBeacon inBeacon;
        public BoolCase isAlly;
        public BoolCase isEnemy;
        public BoolCase isUnderContest;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var beaconId = inBeacon.Value;
            var clientBeacon = contexts.client.GetEntityWithEntityIdentity(beaconId);
            var serverBeacon = contexts.server.GetEntityWithEntityIdentity(beaconId);
            // Fails when the client entity is missing, or the server entity is missing or has no beacon state.
            if (clientBeacon == null || serverBeacon == null || serverBeacon.hasBeaconState == false)
            {
                return TaskStatus.Failure;
            }

            // The TryGet result is ignored. If the agent has no team, the owner comparison below
            // uses whatever value TryGet leaves in team.
            TeamUtils.GetTeam(entity, contexts).TryGet(out var team);
            var clientState = clientBeacon.beaconClientState;
            var serverState = serverBeacon.beaconState;
            var isAlly = false;
            var isEnemy = false;
            // An unowned beacon stays neither ally nor enemy. An owned one is exactly one of the
            // two.
            if (serverState.owner.TryGet(out var owner))
            {
                isAlly = owner == team;
                isEnemy = !isAlly;
            }

            var success = IsMatch(isAlly, this.isAlly)
                          && IsMatch(isEnemy, this.isEnemy)
                          && IsMatch(clientState.isUnderContest, this.isUnderContest);
            return success ? TaskStatus.Success : TaskStatus.Failure;
        }

        /// <summary>
        /// Any accepts either value, while True and False demand that exact value. An undefined
        /// enum value throws.
        /// </summary>
        private static bool IsMatch(bool value, BoolCase predicate)
        {
            return predicate switch
            {
                BoolCase.Any => true,
                BoolCase.True => value,
                BoolCase.False => !value,
                _ => throw new ArgumentOutOfRangeException(nameof(predicate), predicate, null)
            };
        }
    }
}
