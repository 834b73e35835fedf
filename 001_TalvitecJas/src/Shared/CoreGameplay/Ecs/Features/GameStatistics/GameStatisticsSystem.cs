/*
 * Turns damage and kill event entities into per-actor statistics on the server. Each Execute
 * checks that the battle has started, then registers damage before kills. A kill in the same frame
 * therefore sees the damage that led to it: the last accepted damage and the per-victim totals
 * used for assists. Damage counts for the source actor, per victim, and for the victim's actor. A
 * character without Ability adds to taken damage, and other owned entities add to blocked damage.
 * A kill adds a death to the victim actor, a kill to the killer when damage was recorded, and
 * assists for large enough contributions.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics
{
    public class GameStatisticsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _killEvents;
        private readonly IGroup<EventsEntity> _damageEvents;
        private readonly IGroup<ServerEntity> _players;

        private bool _isGameStarted;
        
        /// <summary>
        /// Share of the victim's max health that a non-killer must have dealt to get an assist.
        /// Example: a max health of 400 gives a border of 100, so 100 damage or more counts.
        /// </summary>
        private const float AssistHpBorder = 0.25f;


        public GameStatisticsSystem(Contexts contexts)
        {
            _contexts = contexts;
            _damageEvents = _contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
            _killEvents = _contexts.events.GetGroup(EventsMatcher.KillEvent);
            _players = _contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            if (!IsGameStarted())
            {
                return;
            }

            RegisterDamage();
            RegisterKills();
        }

        private void RegisterKills()
        {
            if (_killEvents.count == 0)
            {
                return;
            }

            var server = _contexts.server;
            foreach (var killEventEntity in _killEvents)
            {
                var killEvent = killEventEntity.killEvent;
                RegisterDeath(server, killEvent);
                RegisterKill(server, killEvent);
            }
        }

        private void RegisterDamage()
        {
            if (_damageEvents.count == 0)
            {
                return;
            }

            foreach (var damageEventEntity in _damageEvents)
            {
                var damageEvent = damageEventEntity.damageDoneEvent;
                // Self-damage is ignored for every statistic.
                if (damageEvent.sourceId == damageEvent.victimId)
                {
                    continue;
                }

                RegisterSourceDamageStatistics(damageEvent);
                RegisterVictimDamageStatistics(damageEvent);
            }
        }

        private void RegisterVictimDamageStatistics(DamageDoneEvent damageEvent)
        {
            var victimEntity = _contexts.server.GetEntityWithEntityIdentity(damageEvent.victimId);
            if (victimEntity == null || !victimEntity.hasOwnerId)
            {
                return;
            }

            var victimActor = _contexts.server.GetEntityWithActor(victimEntity.ownerId.Value);
            if (victimActor == null)
            {
                return;
            }

            // Characters without an Ability component count as taking the damage; any other owned
            // entity adds the amount to its owner actor's blocked damage.
            if (victimEntity.hasCharacter && !victimEntity.hasAbility)
            {
                RegisterTakenDamageEvent(damageEvent, victimActor);
            }
            else
            {
                RegisterBlockedDamageEvent(damageEvent.damageAmount, victimActor);
            }
        }

        private void RegisterTakenDamageEvent(DamageDoneEvent damageDoneEvent, ServerEntity actor)
        {
            // A missing statistic starts from zero. Replace adds the component or overwrites it
            // with the new running sum.
            var oldDamageValue = actor.hasTotalTakenDamageStatistic ? actor.totalTakenDamageStatistic.value : 0;
            var newDamageValue = oldDamageValue + damageDoneEvent.damageAmount;
            actor.ReplaceTotalTakenDamageStatistic(newDamageValue);

            // Requires the actor's last spawned character to exist. Recording the damage source
            // there lets RegisterKill credit the killer later.
            var character = _contexts.server.GetEntityWithEntityIdentity(actor.lastSpawnedCharacter.characterEntityId);
            character.ReplaceLastAcceptedDamage(damageDoneEvent.sourceInfo);
        }

        private static void RegisterBlockedDamageEvent(uint damageAmount, ServerEntity actor)
        {
            var oldDamageValue = actor.hasTotalBlockedDamageStatistic ? actor.totalBlockedDamageStatistic.value : 0;
            var newDamageValue = oldDamageValue + damageAmount;
            actor.ReplaceTotalBlockedDamageStatistic(newDamageValue);
        }

        private void RegisterSourceDamageStatistics(DamageDoneEvent damageEvent)
        {
            // The source actor must exist and must already have a DamageStatistic component; its
            // per-victim table is changed in place.
            var actor = _contexts.server.GetEntityWithActor(damageEvent.sourceActorId);
            var damageStats = actor.damageStatistic.damageStatistics;
            // Example: hits of 30 and 50 on the same victim leave 80 under that victim's entity
            // id.
            if (damageStats.ContainsKey(damageEvent.victimId))
            {
                damageStats[damageEvent.victimId] += damageEvent.damageAmount;
            }
            else
            {
                damageStats[damageEvent.victimId] = damageEvent.damageAmount;
            }

            var totalDamageStatisticComponent = actor.GetOrAdd<TotalDamageStatisticComponent>();
            totalDamageStatisticComponent.Increment(_contexts, actor, damageEvent);
        }

        private void RegisterKill(ServerContext server, KillEventComponent killEvent)
        {
            // A self-kill adds no kill and no assists; the death is still counted, since
            // RegisterDeath runs first.
            if (killEvent.killerActor == killEvent.victimActor)
            {
                return;
            }

            var killer = server.GetEntityWithActor(killEvent.killerActor);
            var victim = server.GetEntityWithActor(killEvent.victimActor);
            var character = server.GetEntityWithEntityIdentity(victim.lastSpawnedCharacter.characterEntityId);
            // The kill is credited only when the victim's last character has a recorded damage
            // source, and that source info is passed to Increment.
            if (character.hasLastAcceptedDamage)
            {
                var killsStatComponent = killer.GetOrAdd<KillsComponent>();
                killsStatComponent.Increment(character.lastAcceptedDamage.lastDamageInfo, 1);
            }

            var victimCharacter = server.GetEntityWithEntityIdentity(killEvent.victimEntity);
            foreach (ServerEntity playerActor in _players)
            {
                // The killer never also gets an assist for the same kill.
                if (playerActor.actor.ActorId == killEvent.killerActor)
                {
                    continue;
                }

                if (!playerActor.hasDamageStatistic)
                {
                    continue;
                }

                // The table is keyed by the victim's entity identity, the same key that
                // RegisterSourceDamageStatistics fills from victimId.
                if (!playerActor.damageStatistic.damageStatistics.TryGetValue(killEvent.victimEntity,
                    out var damageFromPlayer))
                {
                    continue;
                }

                var victimMaxHealth = victimCharacter.maxHealth.value;
                if (damageFromPlayer >= victimMaxHealth * AssistHpBorder)
                {
                    var assistStatComponent = playerActor.GetOrAdd<AssistsStatisticComponent>();
                    assistStatComponent.Increment(playerActor, 1);
                }
            }
        }

        private void RegisterDeath(ServerContext server, KillEventComponent killEvent)
        {
            var victim = server.GetEntityWithActor(killEvent.victimActor);
            var deathsStatComponent = victim.GetOrAdd<DeathsComponent>();
            deathsStatComponent.Increment(victim, 1);
        }

        /// <summary>
        /// The first frame that sees Battle only sets the flag and returns false, so statistics are
        /// counted from the next frame on.
        /// </summary>
        private bool IsGameStarted()
        {
            if (_isGameStarted)
            {
                return true;
            }

            _isGameStarted = _contexts.IsBattleState();
            return false;
        }
    }
}
