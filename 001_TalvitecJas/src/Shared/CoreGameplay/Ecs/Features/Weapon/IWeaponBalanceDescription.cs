/*
 * Weapon balance data. Damage, clip size, rounds per shot, projectiles per round, delay before a
 * shot, reload timing, horizontal and vertical stray, aim distance and custom range are attribute
 * value definitions. Behaviour flags, hit rules, optional randomization and projectile factories
 * sit alongside them.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IWeaponBalanceDescription {
        AttributeValueDefinition<int> Damage { get; }
        AttributeValueDefinition<uint> ClipSize { get; }
        AttributeValueDefinition<uint> RoundsPerShot { get; }
        AttributeValueDefinition<uint> ProjectilesInRound { get; }
        AttributeValueDefinition<float> BeforeShotDelay { get; }

        AttributeValueDefinition<float> ReloadIterationTime { get; }
        AttributeValueDefinition<uint> ReloadRoundsPerIteration { get; }

        AttributeValueDefinition<float> StrayFactorHorizontal { get; }
        AttributeValueDefinition<float> StrayFactorVertical { get; }

        AttributeValueDefinition<float> AimDistance { get; }
        
        AttributeValueDefinition<float> CustomRange { get; }
        
        /// <summary>
        /// Plain bool flags rather than attribute value definitions.
        /// </summary>
        bool LockRotation { get; }
        bool ReloadAllowsShoot { get; }
        bool DontShootWithoutTarget { get; }
        
        IHitDescription HitDescriptions { get; }
        
        Maybe<ProjectileRandomizationSettings> Randomization { get; }

        /// <summary>
        /// Projectile factories used to build this weapon's shots.
        /// </summary>
        IProjectileFactory[] ProjectileFactories { get; }

        void Prepare();

        /// <summary>
        /// Builds shooting speed settings for a weapon description at a level, given perk levels
        /// keyed by integer id.
        /// </summary>
        WeaponShootingSpeedSettings CreateShootingSpeed(
            WeaponDescription weaponDescription,
            int level,
            IReadOnlyDictionary<int, int> perksLevels);
        
        /// <summary>
        /// Builds burst mode settings for a weapon config, level and perk levels, returning a Maybe
        /// that can be empty.
        /// </summary>
        Maybe<WeaponBurstModeDescription> CreateBurstSettings(
            WeaponDescription weaponConfig, 
            int weaponLevel, 
            IReadOnlyDictionary<int, int> weaponPerksLevels);
    }
}
