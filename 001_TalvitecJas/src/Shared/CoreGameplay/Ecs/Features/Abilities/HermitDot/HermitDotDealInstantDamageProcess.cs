/*
 * Runs once, when a victim's delayed hermit damage comes due. It turns every queued stack into an
 * instant poison hit followed by a separate damage-over-time process. Handle first destroys the
 * victim's damage accumulators, then picks one coefficient by stack count and scales every entry
 * by it. The first entry from each actor also triggers the source's support perk, giving an
 * immediate heal and a regeneration on that entry's dot process. Two thread-static caches, the
 * accumulator buffer and the per-victim set of already healed actors, are reused between calls on
 * the same thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotDealInstantDamageProcess : IProcessHandler
    {
        private static readonly ILog Log = LogManager.CreateLog<HermitDotDealInstantDamageProcess>();

        public static readonly Symbol ProcessName = Symbol.ValueOf("Process." + nameof(HermitDotDealInstantDamageProcess));
        /// <summary>
        /// Single shared handler; the private constructor keeps it the only instance, so all
        /// per-run data lives on the process entity's component.
        /// </summary>
        public static readonly HermitDotDealInstantDamageProcess Instance = new HermitDotDealInstantDamageProcess();

        /// <summary>
        /// Scratch list handed to IterateOver when destroying accumulators; created lazily on each
        /// thread.
        /// </summary>
        [ThreadStatic]
        private static List<ServerEntity> _accumulatorsForRemove;

        /// <summary>
        /// Per victim, the actors whose support perk has already been applied in the current Handle
        /// call; cleared at the start of each call for that victim.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<CcgEntityId, HashSet<CcgActorId>> _restoredHealth;

        private HermitDotDealInstantDamageProcess() { }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            // Outside battle the queued damage is dropped and the process ends.
            if (!GameUtils.IsBattleState(contexts))
            {
                return ProcessState.Terminate;
            }

            ServerContext server = contexts.server;
            HermitDotDelayedInstantDamage delayedDamage = ((ServerEntity)process).hermitDotDelayedInstantDamage;
            CcgEntityId victimId = delayedDamage.victimId;

            // Accumulators are destroyed before the victim check, so they are gone even when the
            // victim is missing or dead.
            RemoveVictimHermitDotAccumulators(server, victimId);

            ServerEntity victimEntity = server.GetEntityWithEntityIdentity(victimId);
            // A missing or dead victim receives none of the queued damage.
            if (victimEntity == null || victimEntity.hasDead)
            {
                return ProcessState.Terminate;
            }

            HermitDotGlobalSettings globalDotSettings = contexts.meta.hermitDotGlobalSettings;
            // The coefficient depends on how many stacks were queued: three entries select index
            // 2, and that one coefficient scales every entry, so more stacks raise each hit.
            int cubicCoefIndex = delayedDamage.deferredDamage.Count(inst => true) - 1;
            float cubicCoef = globalDotSettings.instantDamageCoefficients.list[cubicCoefIndex];

            if (_restoredHealth == null)
            {
                _restoredHealth = new Dictionary<CcgEntityId, HashSet<CcgActorId>>();
            }

            // The set is reused per victim but emptied, so each call starts with no actor marked.
            if (!_restoredHealth.TryGetValue(victimId, out var restoredHealth))
            {
                restoredHealth = new HashSet<CcgActorId>();
                _restoredHealth.Add(victimId, restoredHealth);
            }
            else
            {
                restoredHealth.Clear();
            }

            foreach (HermitDotInstantDamage damage in delayedDamage.deferredDamage)
            {
                CcgActorId sourceActorId = damage.SourceActorId;
                CcgEntityId sourceId = damage.SourceId;
                uint isntantDamage = damage.Amount;
                // Example: coefficient 1.5 and amount 100 give 150 raw damage, truncated to an
                // unsigned integer when passed to DoDamage.
                float damageToDealRaw = cubicCoef * isntantDamage;
                // Add returns false for an actor already seen, so only the first stack from each
                // actor heals and gets a regeneration; later stacks from that actor still deal
                // damage.
                bool canSupportAffect = restoredHealth.Add(sourceActorId);

                if (canSupportAffect)
                {
                    SupportRestoreHealth(server, contexts.events, sourceId);
                }

                DamageUtils.DoDamage(contexts, sourceActorId, sourceId, victimId, DamageKind.Poison, true, 1, (uint)damageToDealRaw);

                // The damage over time is derived from the instant hit. With 150 raw damage, a
                // fraction of 0.5 and a 10 second duration, the total is 75 and the per-tick
                // amount is 7 after truncation; HermitDotEffectProcess deals the remainder as a
                // smaller last hit.
                uint dotPercentDamageSize = (uint)(damageToDealRaw * globalDotSettings.dotPercentFromInstanceDamage.value);
                uint damagePerTick = (uint)(dotPercentDamageSize / globalDotSettings.dotDurationSeconds.value);

                // If either value truncates to zero there is nothing to spread, so this entry gets
                // no dot process.
                if (dotPercentDamageSize == 0 || damagePerTick == 0)
                {
                    Log.Warn(
                        $"Hermit dot effect not started. Dot damage too low (" +
                        $"source_actor_id={sourceActorId.Value}," +
                        $"source_id={sourceId.Value}," +
                        $"victim_id={victimId.Value}," +
                        $"instant_damage={damageToDealRaw}," +
                        $"dot_percent={globalDotSettings.dotPercentFromInstanceDamage.value}," +
                        $"dot_duration={globalDotSettings.dotDurationSeconds.value})");
                    continue;
                }

                // Each entry gets its own dot process entity, starting at zero elapsed time and
                // ticking every dotTickDurationSeconds.
                ServerEntity dotProcess = server.CreateEntity();

                dotProcess.AddProcess(HermitDotEffectProcess.ProcessName, HermitDotEffectProcess.Instance);
                dotProcess.AddHermitDotEffect(
                    victimId,
                    sourceActorId,
                    sourceId,
                    dotPercentDamageSize,
                    damagePerTick,
                    0,
                    globalDotSettings.dotTickDurationSeconds.value);

                if (canSupportAffect)
                {
                    // The regeneration components go on the dot process entity, targeting the
                    // support perk holder, with a one second tick.
                    GetRegenOnDot(server, sourceId, out var regenDot, out var targetId);

                    if (regenDot > 0)
                    {
                        dotProcess.AddHealthRegenerationTarget(targetId);
                        dotProcess.AddHealthRegenerationActive(1);

                        var healthRegenDot = dotProcess.GetOrAdd<HealthRegenerationComponent>();
                        healthRegenDot.health.value = regenDot;
                        healthRegenDot.tickTime.value = 1;
                    }
                }
            }

            return ProcessState.Terminate;
        }

        /// <summary>
        /// Raises a regen event carrying the amount gained, and only when health actually rose.
        /// </summary>
        private static void ReportEvent(EventsContext events, ServerEntity entity, HealthComponent health, uint healthBefore)
        {
            if (health.value <= healthBefore)
            {
                return;
            }

            events.CreateEntity().AddHealthRegenEvent(health.value - healthBefore, entity.entityIdentity.value);
        }

        /// <summary>
        /// The regeneration per tick is the perk's regeneration fraction of the holder's max
        /// health, so 0.02 of 1000 gives 20. Without a support perk for this source it returns 0,
        /// which the caller treats as no regeneration.
        /// </summary>
        private static void GetRegenOnDot(ServerContext server, CcgEntityId sourceId, out uint regen, out CcgEntityId targetId)
        {
            if (!server.GetEntityWithSupportPerkDescription(sourceId).TryGet(out ServerEntity supportPerkDescriptionProvider))
            {
                regen = 0;
                targetId = sourceId;
                return;
            }

            regen = (uint)(supportPerkDescriptionProvider.supportPerkDescription.regeneration * supportPerkDescriptionProvider.maxHealth.value);
            targetId = supportPerkDescriptionProvider.entityIdentity.value;
        }

        /// <summary>
        /// Immediately heals the support perk holder linked to this source by regenerationOnStack
        /// times max health, capped by GetHealthRestriction. Example: factor 0.05, max health 1000,
        /// health 980 and no restriction give min(1030, 1000) = 1000 and an event of 20.
        /// </summary>
        private static void SupportRestoreHealth(ServerContext server, EventsContext events, CcgEntityId sourceId)
        {
            if (!server.GetEntityWithSupportPerkDescription(sourceId).TryGet(out ServerEntity entity))
            {
                return;
            }

            // Without both health components there is nothing to heal or to scale by.
            if (!entity.hasHealth || !entity.hasMaxHealth)
            {
                return;
            }

            float factor = entity.supportPerkDescription.regenerationOnStack;
            if (factor <= 0)
            {
                return;
            }

            HealthComponent health = entity.health;
            uint healthBefore = health.value;
            uint healthRestriction = GetHealthRestriction(entity);

            factor *= entity.maxHealth.value;
            health.value = (uint)System.Math.Min(health.value + factor, healthRestriction);

            ReportEvent(events, entity, health, healthBefore);
        }

        /// <summary>
        /// The heal cap is the regeneration restriction capacity when one is present, otherwise max
        /// health.
        /// </summary>
        private static uint GetHealthRestriction(ServerEntity entity)
        {
            if (!entity.hasHealthRegenerationRestriction)
            {
                return entity.maxHealth.value;
            }

            return entity.healthRegenerationRestriction.capacity.value;
        }

        private static void RemoveVictimHermitDotAccumulators(ServerContext server, CcgEntityId victimId)
        {
            if (_accumulatorsForRemove == null)
            {
                _accumulatorsForRemove = new List<ServerEntity>();
            }

            // Every accumulator indexed under this victim is destroyed, whichever source built it.
            foreach (var entity in server.GetEntitiesWithHermitDotAccumulatorVictimId(victimId).IterateOver(_accumulatorsForRemove, true))
            {
                entity.Destroy();
            }
        }
    }
}
