/*
 * Handles damage events for self energy shields. For each batch it indexes shields by parent
 * character id. For every event whose victim owns a shield, it may trigger the owner's mobility
 * faction perk, resets the reached level once the shield is empty, and turns regeneration off
 * under a cooldown. Each shield is handled at most once per batch, and the index is emptied in the
 * finally block.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
    public class ServerSelfEnergyShieldDisableRegenerationSystem : IEventSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _energyShields;
        private readonly Dictionary<CcgEntityId, ServerEntity> _energyShieldsByParent = new(); 
        
        public ServerSelfEnergyShieldDisableRegenerationSystem(
            Contexts contexts)
        {
            _contexts = contexts;
            EventsGroup = contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
            _energyShields = contexts.server.GetGroup(ServerMatcher.SelfEnergyShield);
        }
        
        public IGroup<EventsEntity> EventsGroup { get; }
        
        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            try
            {
                if (events.Count == 0 || _energyShields.count == 0)
                {
                    return;
                }

                foreach (var energyShield in _energyShields)
                {
                    _energyShieldsByParent.Add(energyShield.parent.Value, energyShield);
                }
                
                foreach (var e in events)
                {
                    var parentId = e.damageDoneEvent.victimId;
                    if (!_energyShieldsByParent.TryGetValue(parentId, out var energyShield))
                    {
                        continue;
                    }

                    // The trigger check must run before the reset below, since it reads the
                    // reached level that the reset zeroes.
                    if (IsFactionTriggerEnabled(energyShield))
                    {
                        TryActivateMobilityFactionPerk(_contexts, energyShield);
                    }

                    // Zeroing the reached level on a broken shield means the barrier check starts
                    // again from zero.
                    if (energyShield.health.value == 0)
                    {
                        energyShield.healthRegenerationReachedLevel.value = 0;
                    }
                    
                    RemoveRegeneration(energyShield);

                    // Removing the entry makes later events for the same victim in this batch skip
                    // the shield. When no entries remain, the loop stops early.
                    _energyShieldsByParent.Remove(parentId);
                    
                    if (_energyShieldsByParent.Count == 0)
                    {
                        return;
                    }
                }
            }
            finally
            {
                _energyShieldsByParent.Clear();
            }
        }

        private static void RemoveRegeneration(ServerEntity energyShield)
        {
            var disableOnDamageCooldown = energyShield.selfEnergyShield.disableOnDamageCooldown.value;
            // A cooldown below 0.0001 counts as none, so regeneration is left running and no
            // cooldown is set.
            if (disableOnDamageCooldown < 0.0001f)
            {
                return;
            }
            
            if (energyShield.hasHealthRegeneration)
            {
                energyShield.RemoveHealthRegeneration();
            }
            
            Cooldown.PutOnCooldown(energyShield, disableOnDamageCooldown);
        }

        private static void TryActivateMobilityFactionPerk(Contexts contexts, ServerEntity energyShield)
        {
            var character = contexts.server.GetEntityWithEntityIdentity(energyShield.parent.Value);
            if (character == null)
            {
                return;
            }
            
            character.TryActivateMobilityPerk(contexts);
        }

        /// <summary>
        /// Returns true only for a shield with a trigger description, zero health and a reached
        /// level of at least max health times barrier. For example, with max health 100, barrier
        /// 0.5 and reached level 60, 60 &gt;= 50 gives true.
        /// </summary>
        private static bool IsFactionTriggerEnabled(ServerEntity energyShield)
        {
            if (!energyShield.hasSelfEnergyShieldFactionPerkTriggerDescription)
            {
                return false;
            }

            if (energyShield.health.value > 0)
            {
                return false;
            }

            var barrier = energyShield.selfEnergyShieldFactionPerkTriggerDescription.energyShieldBarrier;
            return energyShield.healthRegenerationReachedLevel.value >= energyShield.maxHealth.value * barrier;
        }
    }
}
