/*
 * Turns direct hits from hermit weapons into queued stacks of delayed instant damage. In battle,
 * each damage event adds its amount to an accumulator keyed by source and victim. Once the total
 * reaches the weapon threshold, one or more stacks go into the victim's single delayed damage
 * process, which is created if needed, and its delay restarts. HermitDotDealInstantDamageProcess
 * later consumes the stacks. While that victim has a running HermitDotEffect, no new hits are
 * accumulated.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotServerDamageHandler : IEventSystem, ISystem
    {
        private static readonly ILog Log = LogManager.CreateLog<HermitDotServerDamageHandler>();

        private readonly Contexts _contexts;

        public HermitDotServerDamageHandler(Contexts contexts)
        {
            this._contexts = contexts;
            // Only DamageDoneEvent entities reach Handle.
            EventsGroup = contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
        }

        public IGroup<EventsEntity> EventsGroup { get; }

        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            ServerContext server = _contexts.server;
            
            // Damage dealt outside battle never builds stacks.
            if (!server.gameEntity.hasGameState
                || server.gameEntity.gameState.state != GameStates.Battle)
            {
                return;
            }

            HermitDotGlobalSettings globalDotSettings = _contexts.meta.hermitDotGlobalSettings;

            foreach (EventsEntity eventEntity in events)
            {
                DamageDoneEvent damageEvent = eventEntity.damageDoneEvent;
                
                // Hits flagged as effects are skipped; only direct damage counts toward stacks.
                if (damageEvent.isEffect)
                {
                    continue;
                }
                
                Handle(server, globalDotSettings, damageEvent);
            }
        }

        private static void Handle(ServerContext server, HermitDotGlobalSettings globalDotSettings, DamageDoneEvent damageEvent)
        {
            CcgEntityId sourceId = damageEvent.sourceId;
            CcgActorId sourceActorId = damageEvent.sourceActorId;
            CcgEntityId victimId = damageEvent.victimId;

            ServerEntity sourceEntity = server.GetEntityWithEntityIdentity(sourceId);

            // Only sources that carry weapon settings, copied at spawn by
            // HermitDotServerMetaEnrichWithDotEffectSystem, can build stacks.
            if (sourceEntity == null || !sourceEntity.hasHermitDotWeaponSettings)
            {
                return;
            }

            // A victim already under damage over time from any source gets no new stacks until
            // every such effect has ended.
            if (server.GetEntitiesWithHermitDotEffect(victimId).Count > 0)
            {
                return;
            }

            ServerEntity victimDotProcess = server.GetEntityWithHermitDotDelayedInstantDamage(victimId);
            HermitDotDelayedInstantDamage delayedDamage = null;

            if (victimDotProcess != null)
            {
                delayedDamage = victimDotProcess.hermitDotDelayedInstantDamage;

                List<HermitDotInstantDamage> deferredDamage = delayedDamage.deferredDamage;

                // A hit is refused before it is even accumulated if the queue is full, meaning as
                // long as the coefficient list, or if the queue already holds a stack from this
                // source, so a source adds to a pending queue only once.
                if (deferredDamage.Count == globalDotSettings.instantDamageCoefficients.list.Count)
                {
                    return;
                }

                foreach (var damage in deferredDamage)
                {
                    if (damage.SourceId == sourceId)
                    {
                        return;
                    }
                }
            }

            HermitDotWeaponSettings weaponSettings = sourceEntity.hermitDotWeaponSettings;
            HermitDotAccumulatorKey accumulatorKey = new HermitDotAccumulatorKey(damageEvent.sourceId, damageEvent.victimId);
            // There is one accumulator entity per source and victim pair, created with zero damage
            // on the first qualifying hit.
            ServerEntity damageAccumulator = server.GetEntityWithHermitDotAccumulatorKey(accumulatorKey);

            if (damageAccumulator == null)
            {
                damageAccumulator = server.CreateEntity();
                damageAccumulator.AddHermitDotAccumulator(accumulatorKey, victimId, 0);
            }

            HermitDotAccumulator accumulator = damageAccumulator.hermitDotAccumulator;
            accumulator.damageAmount += damageEvent.damageAmount;
            // Besides this timeout, HermitDotDealInstantDamageProcess destroys all of a victim's
            // accumulators when the stacks land.
            DestroyCompanion.DestroyAfter(damageAccumulator, globalDotSettings.damageAccumulationTimeoutSeconds.value);

            // These are neutral defaults for a source with no annihilation perk: unchanged
            // threshold, unchanged damage and no extra stacks.
            float damageAmountThreshold = 1;
            float instanceDamageAmountMod = 1;
            int additionalElementsCount = 0;

            AnnihilationPerkDescriptionComponent annihilationPerkDescription = GetAnnihilationDescription(server, sourceId);

            if (annihilationPerkDescription != null)
            {
                damageAmountThreshold = GetAnnihilationStackActivationMod(annihilationPerkDescription);
                instanceDamageAmountMod = GetAnnihilationDamageMod(annihilationPerkDescription);
                additionalElementsCount = GetAnnihilationAdditionalStack(annihilationPerkDescription);
            }

            // Example: a weapon threshold of 200 with an activation mod of 0.5 needs 100
            // accumulated damage; below that, the hit only accumulates.
            if (accumulator.damageAmount < weaponSettings.incomingDamageAccumulationThreshold.value * damageAmountThreshold)
            {
                return;
            }

            // If this victim has no pending queue, a new process entity is created that waits
            // instantDamageDelaySeconds before HermitDotDealInstantDamageProcess runs.
            if (delayedDamage == null)
            {
                victimDotProcess = server.CreateEntity();

                victimDotProcess.AddProcess(HermitDotDealInstantDamageProcess.ProcessName, HermitDotDealInstantDamageProcess.Instance);
                victimDotProcess.AddProcessDelay(globalDotSettings.instantDamageDelaySeconds.value);

                List<HermitDotInstantDamage> deferredDamageList = null;

                if (victimDotProcess.hasHermitDotDelayedInstantDamage)
                {
                    delayedDamage = victimDotProcess.hermitDotDelayedInstantDamage;
                    deferredDamageList = delayedDamage.deferredDamage;
                    deferredDamageList.Clear();
                    delayedDamage.deferredDamage = null; // To prevent double dispose
                }
#pragma warning disable CS0612
                // The obsolete-member warning is suppressed around Replace, which attaches the
                // victim id and the list.
                victimDotProcess.ReplaceHermitDotDelayedInstantDamage(victimId, deferredDamageList ?? new List<HermitDotInstantDamage>());
#pragma warning restore CS0612
                
                delayedDamage = victimDotProcess.hermitDotDelayedInstantDamage;
            }

            // Instant damage comes from the source's parent entity, which must carry
            // HermitDotCharacterSettings; otherwise an error is logged and no stack is added.
            var sourceParent = server.GetEntityWithEntityIdentity(sourceEntity.parent.Value);
            if (sourceParent == null)
            {
                Log.Error($"Can't apply instant damage because source parent does not found ({"victim_id=" + $"{victimId.Value}," + "source=" + server.DumpSignificantEntity(sourceEntity)})");
                return;
            }
            
            if (!sourceParent.hasHermitDotCharacterSettings)
            {
                Log.Error($"Can't apply instant damage because source parent does not have hermit dot settings ({"victim_id=" + $"{victimId.Value}," + "source_parent=" + $"{server.DumpSignificantEntity(sourceParent)}"})");
                return;
            }

            // Example: a base amount of 100 with a damage mod of 1.5 rounds to 150.
            uint instantDamage = (uint)Mathf.RoundToInt(sourceParent.hermitDotCharacterSettings.instantDamageAmount.value * instanceDamageAmountMod);

            // The number of stacks added is one plus the annihilation extras, limited by free
            // room: with 4 coefficients, 3 queued and 2 extras, min(3, 1) adds one.
            int countToAdd = Mathf.Min(1 + additionalElementsCount, globalDotSettings.instantDamageCoefficients.list.Count - delayedDamage.deferredDamage.Count);
            for (int index = 0; index < countToAdd; index++)
            {
                delayedDamage.deferredDamage.Add(new HermitDotInstantDamage(sourceActorId, sourceId, instantDamage));
            }
            
            // Each accepted stack resets the delay to the full instantDamageDelaySeconds,
            // postponing when the queued stacks land.
            victimDotProcess.processDelay.seconds = globalDotSettings.instantDamageDelaySeconds.value;
        }

        /// <summary>
        /// Returns the annihilation perk description indexed by this source, or null when none
        /// exists.
        /// </summary>
        private static AnnihilationPerkDescriptionComponent GetAnnihilationDescription(ServerContext serverContext, CcgEntityId sourceId)
        {
            if(!serverContext.GetEntityWithAnnihilationPerkDescription(sourceId).TryGet(out ServerEntity entity))
            {
                return null;
            }

            return entity.annihilationPerkDescription;
        }

        private static float GetAnnihilationDamageMod(AnnihilationPerkDescriptionComponent annihilationPerkDescription)
        {
            return annihilationPerkDescription.stackDamageMod;
        }

        private static float GetAnnihilationStackActivationMod(AnnihilationPerkDescriptionComponent annihilationPerkDescription)
        {
            return annihilationPerkDescription.stackActivationThresholdMod;
        }

        private static int GetAnnihilationAdditionalStack(AnnihilationPerkDescriptionComponent annihilationPerkDescription)
        {
            return annihilationPerkDescription.stackAdditionalCount;
        }
    }
}
