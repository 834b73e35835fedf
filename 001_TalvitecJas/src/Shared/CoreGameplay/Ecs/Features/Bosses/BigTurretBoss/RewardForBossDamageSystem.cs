/*
 * Rewards teams for breaking boss health segments. It reacts to DamageDoneEvent entities, finds
 * the single boss meta entity and its server entity, and splits max health into equal segments.
 * For each event against the boss that lowers the segment count, the source player's team gains
 * scoreForDamage win points. Every room actor then receives a BossDamageRewardRPC with that team
 * id, and the segment now reached is recorded as owned by the team. Nothing happens without a boss
 * meta, a boss entity, or its segment and max-health data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class RewardForBossDamageSystem : ReactiveSystem<EventsEntity>
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _roomActors;
        private readonly ISrvNetworkService _network;

        public RewardForBossDamageSystem(Contexts contexts, ISrvNetworkService network) : base(contexts.events)
        {
            _contexts = contexts;
            _roomActors = contexts.server.GetGroup(ServerMatcher.Actor);
            _network = network;
        }

        protected override ICollector<EventsEntity> GetTrigger(IContext<EventsEntity> context)
        {
            return context.CreateCollector(EventsMatcher.DamageDoneEvent);
        }

        protected override bool Filter(EventsEntity entity) => true;

        protected override void Execute(List<EventsEntity> entities)
        {
            MetaEntity bossMeta = GetBossMeta();
            if (bossMeta == null)
            {
                return;
            }

            ServerEntity boss = GetBoss(bossMeta);
            if (boss == null)
            {
                return;
            }

            if (!boss.hasHealthRegenerationSegments || !boss.hasMaxHealth)
            {
                return;
            }

            int segmentCount = boss.healthRegenerationSegments.max.value;
            // Integer division: max health 1000 with 4 segments gives 250 per segment, and any
            // remainder is dropped.
            long healthPerSegment = boss.maxHealth.value / segmentCount;
            
            foreach (EventsEntity eventsEntity in entities)
            {
                DamageDoneEvent damageEvent = eventsEntity.damageDoneEvent;
                if (damageEvent.victimId != boss.entityIdentity.value)
                {
                    continue;
                }

                // Each event is checked on its own, and one event that crosses several segments
                // still yields a single reward.
                if (!IsSegmentsCountChanged(damageEvent, healthPerSegment, segmentCount))
                {
                    continue;
                }

                RewardPlayer(damageEvent.sourceId, bossMeta, boss, healthPerSegment);
            }
        }

        private static bool IsSegmentsCountChanged(DamageDoneEvent damageEvent, long healthPerSegment,
            int segmentCount)
        {
            // The segment number is health / healthPerSegment + 1. With 250 per segment and 4
            // segments, health 600 is segment 3, and a 200 hit leaves 400 in segment 2, so it
            // counts. At full health, 1000 gives 5, which exceeds 4, so a first hit from full
            // health does not count.
            uint healthBefore = damageEvent.healthBefore;
            uint healthAfter = damageEvent.healthBefore - damageEvent.damageAmount;
            int segmentCountBefore = (int)(healthBefore / healthPerSegment + 1);
            int segmentCountAfter = (int)(healthAfter / healthPerSegment + 1);
            return segmentCountAfter < segmentCountBefore && segmentCountBefore <= segmentCount;
        }

        private void RewardPlayer(CcgEntityId player, MetaEntity bossMeta, ServerEntity bossEntity, long healthPerSegment)
        {
            uint reward = bossMeta.bigTurretBoss.scoreForDamage.value;
            ServerEntity playerEntity = _contexts.server.GetEntityWithEntityIdentity(player);
            // A source that is not a known entity or has no team gets nothing: no points, no
            // message and no segment mark.
            if (playerEntity == null || !playerEntity.hasTeam)
            {
                return;
            }

            _contexts.AddBeaconRushWinPoints(playerEntity.team.value, reward);
            SendMessage(playerEntity);
            MarkHealthSegment(bossEntity, healthPerSegment, playerEntity.team.value);
        }

        private void MarkHealthSegment(ServerEntity bossEntity, long healthPerSegment, Team team)
        {
            BossDamageRewardStateComponent state = bossEntity.bossDamageRewardState;
            // The slot comes from the boss's current health, not from the event; health 400 with
            // 250 per segment gives index 2. The ownership list must be longer than that index, or
            // this throws.
            int bossHealthSegmentCount = (int)(bossEntity.health.value / healthPerSegment + 1);
            List<int> segmentOwnershipList = state.teamSegmentOwnership.list;
            if (bossHealthSegmentCount >= segmentOwnershipList.Count)
            {
                throw new Exception($"Something wrong with boss health segment count: teamSegmentOwnership.list {segmentOwnershipList.Count}" +
                                    $" previousSegmentIdx {bossHealthSegmentCount}" +
                                    $" segmentCount {bossEntity.healthRegenerationSegments.max.value}");
            }

            // Stores the team id at that index, overwriting any earlier owner.
            segmentOwnershipList[bossHealthSegmentCount] = team.Id;
        }

        private void SendMessage(ServerEntity playerEntity)
        {
            // Pooled message: it is obtained with Get, sent reliably to every actor in the room,
            // then returned with Recycle after the send.
            BossDamageRewardRPC message = BossDamageRewardRPC.Get();
            message.TeamId = playerEntity.team.value.Id;
            var actors = _roomActors.AsEnumerable().Select(a => a.AsSrvActor(_contexts));
            _network.SendReliable(message, actors);
            message.Recycle();
        }

        private ServerEntity GetBoss(MetaEntity bossMeta)
        {
            // The first server entity whose metaRef points at the boss meta id, or null.
            return bossMeta != null
                ? _contexts.server.GetEntitiesWithMetaRef(bossMeta.metaId.value).FirstOrDefault()
                : null;
        }

        private MetaEntity GetBossMeta()
        {
            // GetSingleEntity returns null when there is no BigTurretBoss meta entity and throws
            // when there are several.
            return _contexts.meta.GetGroup(MetaMatcher.BigTurretBoss).GetSingleEntity();
        }
    }
}
