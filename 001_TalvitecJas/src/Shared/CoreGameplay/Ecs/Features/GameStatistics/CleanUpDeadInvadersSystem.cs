/*
 * Handles each dead invader character in one pass. When the death has a killer, the killer may be
 * credited with a beacon defence, and the invader component is then stripped so the entity leaves
 * the group. Removal is deferred to a second loop over a reusable list, so the group is not
 * changed while it is being enumerated. Credit needs a killer distinct from the victim and on a
 * different team. The killer's team must own the beacon the invader targeted, and the victim must
 * have a recorded last accepted damage.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Entitas;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics
{
    public sealed class CleanUpDeadInvadersSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<CleanUpDeadInvadersSystem>();
        
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _deadInvaders;

        /// <summary>
        /// Reused buffer, cleared at the end of each execute so entries never carry over into the
        /// next frame.
        /// </summary>
        private readonly List<ServerEntity> _invadersForRemove = new List<ServerEntity>();

        public CleanUpDeadInvadersSystem(Contexts contexts)
        {
            _contexts = contexts;
            _deadInvaders = _contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.Character,
                ServerMatcher.Invader,
                ServerMatcher.Dead,
                ServerMatcher.OwnerId));
        }

        public void Execute()
        {
            foreach (ServerEntity deadInvader in _deadInvaders)
            {
                // Deaths with no recorded killer still lose the invader component; they just grant
                // no credit.
                if (deadInvader.dead.killerId.TryGet(out var killerActorId))
                {
                    var victimActorId = deadInvader.ownerId.Value;
                    RegisterBeaconDefend(deadInvader, victimActorId, killerActorId);
                }

                _invadersForRemove.Add(deadInvader);
            }

            foreach (var invaderEntity in _invadersForRemove)
            {
                invaderEntity.RemoveInvader();
            }

            _invadersForRemove.Clear();
        }

        private void RegisterBeaconDefend(ServerEntity victimCharacter, CcgActorId victimActorId,
            CcgActorId killerActorId)
        {
            // Self-kills give no beacon-defence credit.
            if (victimActorId == killerActorId)
            {
                return;
            }

            ServerContext context = _contexts.server;
            ServerEntity killerActor = context.GetEntityWithActor(killerActorId);
            if (killerActor == null)
            {
                return;
            }

            var killerTeam = killerActor.team.value;
            var victimTeam = context.GetEntityWithActor(victimActorId).team.value;

            if (killerTeam == victimTeam)
            {
                return;
            }

            uint beaconId = victimCharacter.invader.beaconId.value;
            ServerEntity beaconEntity = context.GetEntityWithBeacon(beaconId);
            // A beacon id with no matching beacon is logged as an error along with a dump of the
            // invader entity, then skipped.
            if (beaconEntity == null)
            {
                Log.Error($"Found beacon invader, but there is no beacon with id #{beaconId}. "
                          + $"InvaderEntity: {victimCharacter.DumpSignificantEntity(_contexts.server)}");
                return;
            }

            if (!beaconEntity.hasBeaconState)
            {
                return;
            }

            // Only a killer whose team currently owns the beacon counts as a defender. An unowned
            // beacon, or one owned by another team, gives nothing.
            if (!beaconEntity.beaconState.owner.Is(killerTeam))
            {
                return;
            }

            if (victimCharacter.hasLastAcceptedDamage)
            {
                var statisticComponent = killerActor.GetOrAdd<BeaconDefendedStatisticComponent>();
                statisticComponent.Increment(victimCharacter.lastAcceptedDamage.lastDamageInfo, 1);
            }
        }
    }
}
