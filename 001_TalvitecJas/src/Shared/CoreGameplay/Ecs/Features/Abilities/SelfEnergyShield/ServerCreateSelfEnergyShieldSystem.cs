/*
 * Builds the self energy shield for a character on the server. InitAbility fills the shield
 * description from config, starts the shield at full health and marks it active. It then registers
 * which components replicate, stores the shield id on the character and copies any faction perk
 * trigger onto the shield. The regeneration and damage systems of this feature read these
 * components later.
 */
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;
using static Talvitec.Jas.Meta.Model.MetaPredefinedAttributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
    public class ServerCreateSelfEnergyShieldSystem : InitCharacterAbilityBase
    {
        private readonly JasGameConfig _gameConfig;
        
        public ServerCreateSelfEnergyShieldSystem(
            JasGameConfig gameConfig,
            Contexts contexts,
            IEntityIdentityFactory idFactory) : base(contexts, gameConfig, idFactory, e => e.hasSelfEnergyShield)
        {
            _gameConfig = gameConfig;
        }

        protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity energyShield,
            ClientEntity blueprint)
        {
            var energyShieldDescription = AddEnergyShieldDescription(character, energyShield, blueprint);
            
            energyShield.AddDamageAbsorber(character.entityIdentity.value, DamageAbsorbersPriority.EnergyShield);
            energyShield.AddMaxHealth(energyShieldDescription.hitPoints.value);
            energyShield.AddHealth(energyShieldDescription.hitPoints.value);
            // The reached level starts at full hit points, for example 200 for a 200 point shield.
            // The damage handler compares it against the faction barrier.
            energyShield.AddHealthRegenerationReachedLevel((int)energyShieldDescription.hitPoints.value);
            
            energyShield.isActive = true;
            
            // Marks the shield's identity, ownership, team, description, health and activation for
            // replication.
            energyShield.AddReplication<DamageAbsorberComponent>();
            energyShield.AddReplication<EntityIdentityComponent>();
            energyShield.AddReplication<OwnerIdComponent>();
            energyShield.AddReplication<ParentComponent>();
            
            energyShield.AddReplication<Features.Teams.TeamComponent>();
            
            energyShield.AddReplication<SelfEnergyShieldComponent>();
            energyShield.AddReplication<HealthComponent>();
            energyShield.AddReplication<MaxHealthComponent>();
            
            energyShield.AddReplication<Features.Activation.ActiveComponent>();
            
            // The character keeps the shield's raw id so it can reach its shield, and this ref
            // component is replicated too.
            character
                .GetOrAdd<SelfEnergyShieldRefComponent>()
                .id.value = energyShield.entityIdentity.value.Value;
            
            character.AddReplication<SelfEnergyShieldRefComponent>();

            AddFactionAbility(character, energyShield);
        }

        private SelfEnergyShieldComponent AddEnergyShieldDescription(
            ServerEntity character,
            ServerEntity energyShield,
            ClientEntity obsoleteBlueprintFromClient)
        {
            var characterComponent = character.character;
            // The client blueprint's values are the last fallback for every setting.
            var obsoleteDescription = obsoleteBlueprintFromClient.selfEnergyShield;
            
            // Config is indexed by character id, and the faction ability is looked up only when
            // the character has a faction.
            var characterDescription = _gameConfig.Characters[characterComponent.id];
            var factionAbilityDescription = characterDescription.Faction
                .FlatMap(faction => _gameConfig.FactionAbilities.FindBy(faction));

            var level = characterComponent.level;
            var perksLevels = characterComponent.perksLevels;
            var attrs = EnergyShield;

            // Each setting tries the faction ability value first, then the character's own value,
            // then the blueprint, all read for the character's level and perk levels. For example,
            // with no faction HitPoints and a character value of 200, the shield gets 200 hit
            // points. If neither source has a value, the blueprint's number is used.
            var hitPoints = (uint)factionAbilityDescription
                .FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.HitPoints))
                .GetOrElse(() => characterDescription
                    .GetActualValue(level, perksLevels, attrs.HitPoints)
                    .GetOrElse(obsoleteDescription.hitPoints.value))
                .AsInt();
            
            // The Cooldown attribute becomes disableOnDamageCooldown, the time regeneration stays
            // off after damage.
            var disableOnDamageCooldown = (float)factionAbilityDescription
                .FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.Cooldown))
                .GetOrElse(() => characterDescription
                    .GetActualValue(level, perksLevels, attrs.Cooldown)
                    .GetOrElse(obsoleteDescription.disableOnDamageCooldown.value))
                .AsDouble();
            
            // Regeneration amount per tick and tick time follow the same three-step fallback.
            var regenerateHitPointsPerTick = (uint)factionAbilityDescription
                .FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.HitPointsPerTick))
                .GetOrElse(() => characterDescription
                    .GetActualValue(level, perksLevels, attrs.HitPointsPerTick)
                    .GetOrElse(obsoleteDescription.regenerateHitPointsPerTick.value))
                .AsInt();
            
            var regenerateTickTime = (float)factionAbilityDescription
                .FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.TickTime))
                .GetOrElse(() => characterDescription
                    .GetActualValue(level, perksLevels, attrs.TickTime)
                    .GetOrElse(obsoleteDescription.regenerateTickTime.value))
                .AsDouble();
            
            // The filled description is returned so InitAbility can size health from hitPoints.
            var description = energyShield.GetOrAdd<SelfEnergyShieldComponent>();
            description.hitPoints.value = hitPoints;
            description.disableOnDamageCooldown.value = disableOnDamageCooldown;
            description.regenerateTickTime.value = regenerateTickTime;
            description.regenerateHitPointsPerTick.value = regenerateHitPointsPerTick;
            return description;
        }

        /// <summary>
        /// Copies the character's faction perk trigger barrier onto the shield, where the damage
        /// handler reads it. Characters without that description give the shield none.
        /// </summary>
        private static void AddFactionAbility(
            ServerEntity character,
            ServerEntity energyShield)
        {
            var hasTriggerDescription = character.hasSelfEnergyShieldFactionPerkTriggerDescription;
            if (!hasTriggerDescription)
            {
                return;
            }
            
            var description = character.selfEnergyShieldFactionPerkTriggerDescription;
            energyShield.AddSelfEnergyShieldFactionPerkTriggerDescription(description.energyShieldBarrier);
        }
    }
}
