/*
 * Turns health regeneration on for every self energy shield that has neither a SimpleCooldown nor
 * a HealthRegeneration component. It sets the amount per tick and the tick time from the shield
 * description.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
    public class ServerSelfEnergyShieldEnableRegenerationSystem : IExecuteSystem
    {
        private readonly IGroup<ServerEntity> _energyShieldsToActivate;
        /// <summary>
        /// Buffers the matching shields. Adding HealthRegeneration drops a shield from the group,
        /// so the group is copied before any change.
        /// </summary>
        private readonly List<ServerEntity> _energyShields = new();

        public ServerSelfEnergyShieldEnableRegenerationSystem(
            Contexts contexts)
        {
            _energyShieldsToActivate = contexts.server.GetGroup(ServerMatcher
                .AllOf(ServerMatcher.SelfEnergyShield)
                .NoneOf(ServerMatcher.SimpleCooldown, ServerMatcher.HealthRegeneration));
        }
        
        public void Execute()
        {
            try
            {
                foreach (var energyShield in _energyShieldsToActivate)
                {
                    _energyShields.Add(energyShield);
                }

                foreach (var energyShield in _energyShields)
                {
                    var description = energyShield.selfEnergyShield;
                    
                    // After this the shield leaves the group, so regeneration is set up once until
                    // something removes it again.
                    var healthRegeneration = energyShield.GetOrAdd<HealthRegenerationComponent>();
                    healthRegeneration.health.value = description.regenerateHitPointsPerTick.value;
                    healthRegeneration.tickTime.value = description.regenerateTickTime.value;
                }
            }
            finally
            {
                _energyShields.Clear();
            }
        }
    }
}
