/*
 * Groups BundleKey constants into five key-set classes, each exposed through one static readonly
 * instance built when the type initializes. Every key is set from a string literal through
 * BundleKey's conversion from string. The literal does not always match the member name: HitPoints
 * is "HP" and MaxSpeed is "Speed". Only WeaponKeys can derive a variant. Its With method prepends
 * a prefix to most of its key strings and returns a new set, leaving the shared Weapon instance
 * unchanged.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public static class MetaPredefinedAttributes
    {
        public static readonly MetaPredefinedAttributes.CharacterKeys Character = new MetaPredefinedAttributes.CharacterKeys();
        /// <summary>
        /// Unlike its neighbours, this field names the nested type without qualification, but it is
        /// the same nested class. For prefixed weapon keys, call Weapon.With(prefix); the readonly
        /// fields stop anyone from changing this shared instance in place.
        /// </summary>
        public static readonly WeaponKeys Weapon = new WeaponKeys();
        public static readonly MetaPredefinedAttributes.FactionAbilityKeys FactionAbility = new MetaPredefinedAttributes.FactionAbilityKeys();
        public static readonly MetaPredefinedAttributes.EnergyShieldKeys EnergyShield = new MetaPredefinedAttributes.EnergyShieldKeys();
        public static readonly MetaPredefinedAttributes.BastionRegenerationKeys BastionRegeneration = new MetaPredefinedAttributes.BastionRegenerationKeys();
        
        public class CharacterKeys
        {
            /// <summary>
            /// The stored text is "HP", not "HitPoints", so code that needs hit points must use
            /// this field rather than a string built from the member name.
            /// </summary>
            public readonly BundleKey HitPoints = "HP";
            public readonly BundleKey BrakeForce = "BrakeForce";
            public readonly BundleKey TurnSpeed = "TurnSpeed";
            public readonly BundleKey MaxAcceleration = "MaxAcceleration";
            /// <summary>
            /// The literal is "Speed", the same text as FactionAbility.Speed, even though the two
            /// keys belong to different sets.
            /// </summary>
            public readonly BundleKey MaxSpeed = "Speed";
            public readonly BundleKey FreeFallForwardMaxAcceleration = "FreeFallForwardMaxAcceleration";
            public readonly BundleKey FreeFallForwardMaxSpeed = "FreeFallForwardMaxSpeed";
            public readonly BundleKey FreeFallReverseMaxAcceleration = "FreeFallReverseMaxAcceleration";
            public readonly BundleKey FreeFallReverseMaxSpeed = "FreeFallReverseMaxSpeed";
            public readonly BundleKey FreeFallSideMaxAcceleration = "FreeFallSideMaxAcceleration";
            public readonly BundleKey FreeFallSideMaxSpeed = "FreeFallSideMaxSpeed";
            public readonly BundleKey FreeFallTurnSpeed = "FreeFallTurnSpeed";
            public readonly BundleKey VehicleReverseAngle = "VehicleReverseAngle";
            public readonly BundleKey VehicleReverseSideAngle = "VehicleReverseSideAngle";
            public readonly BundleKey ReverseMaxAcceleration = "ReverseMaxAcceleration";
            public readonly BundleKey ReverseMaxSpeed = "ReverseMaxSpeed";
            public readonly BundleKey SideMaxAcceleration = "SideMaxAcceleration";
            public readonly BundleKey SideMaxSpeed = "SideMaxSpeed";
            public readonly BundleKey HermitDotInstantDamage = "HermitDotInstantDamage";
        }

        /// <summary>
        /// The public parameterless constructor gives the unprefixed names from the field
        /// initializers. With re-roots most of those names under a prefix.
        /// </summary>
        public class WeaponKeys
        {
            public readonly BundleKey Damage = "Damage";
            /// <summary>
            /// The literal is "TargetsCount", so a prefix "X" yields "XTargetsCount", not
            /// "XMultipleTargets".
            /// </summary>
            public readonly BundleKey MultipleTargets = "TargetsCount";
            public readonly BundleKey TimeBetweenShots = "TimeBetweenShots";
            public readonly BundleKey TimeScalePoints = "TimeScalePoints";
            public readonly BundleKey TimeScalePointsUpSpeed = "TimeScalePointsUpSpeed";
            public readonly BundleKey TimeScalePointsDownSpeed = "TimeScalePointsDownSpeed";
            public readonly BundleKey MinTimeBetweenShots = "MinTimeBetweenShots";
            public readonly BundleKey MaxTimeBetweenShots = "MaxTimeBetweenShots";
            public readonly BundleKey BurstSize = "BurstSize";
            /// <summary>
            /// This key is not passed through the private constructor, so a set returned by With
            /// keeps this unprefixed literal.
            /// </summary>
            public readonly BundleKey BurstShotDelay = "BurstShotDelay";
            public readonly BundleKey ClipSize = "ClipSize";
            public readonly BundleKey RoundsPerShot = "RoundsPerShot";
            public readonly BundleKey ProjectilesInRound = "ProjectilesInRound";
            public readonly BundleKey DelayBeforeShot = "DelayBeforeShot";
            public readonly BundleKey ReloadIterationTime = "ReloadIterationTime";
            public readonly BundleKey ReloadRoundsPerIteration = "ReloadRoundsPerIteration";
            public readonly BundleKey StrayFactorHorizontal = "StrayFactorHorizontal";
            public readonly BundleKey StrayFactorVertical = "StrayFactorVertical";
            public readonly BundleKey AimDistance = "AimDistance";
            public readonly BundleKey CustomRange = "CustomRange";
            public readonly BundleKey ProjectileSpeed = "ProjectileSpeed";
            /// <summary>
            /// This key and every key below it are missing from the private constructor, so With
            /// leaves them at these unprefixed literals.
            /// </summary>
            public readonly BundleKey HomingOriginalTrajectoryTime = "HomingOriginalTrajectoryTime";
            public readonly BundleKey HomingMaxDistancePredict = "HomingMaxDistancePredict";
            public readonly BundleKey HomingMinDistancePredict = "HomingMinDistancePredict";
            public readonly BundleKey HomingMaxTimePrediction = "HomingMaxTimePrediction";
            public readonly BundleKey HomingMinRotationSpeed = "HomingMinRotationSpeed";
            public readonly BundleKey HomingMaxRotationSpeed = "HomingMaxRotationSpeed";
            public readonly BundleKey HomingAimPointRadiusDispersion = "HomingAimPointRadiusDispersion";
            public readonly BundleKey DynamicStartSpeed = "DynamicStartSpeed";
            public readonly BundleKey DynamicEndSpeed = "DynamicEndSpeed";
            public readonly BundleKey DynamicSpeedChangeTime = "DynamicSpeedChangeTime";
            public readonly BundleKey Lifecycle = "Lifecycle";
            public readonly BundleKey LifecycleValue = "LifecycleValue";
            public readonly BundleKey AoeRadius = "AoeRadius";
            public readonly BundleKey AoeIgnoreObstacles = "AoeIgnoreObstacles";
            public readonly BundleKey HermitDotThreshold = "HermitDotThreshold";

            public WeaponKeys()
            {
            }

            /// <summary>
            /// Field initializers run before this body, so every key it does not assign keeps its
            /// default literal, and only these twenty are overwritten. The argument order must
            /// match the call in With exactly. All parameters share one type, so a swap would still
            /// compile.
            /// </summary>
            private WeaponKeys(BundleKey damage, BundleKey multipleTargets, BundleKey timeBetweenShots, BundleKey timeScalePoints, BundleKey timeScalePointsUpSpeed, BundleKey timeScalePointsDownSpeed, BundleKey minTimeBetweenShots, BundleKey maxTimeBetweenShots, BundleKey burstSize, BundleKey clipSize, BundleKey roundsPerShot, BundleKey projectilesInRound, BundleKey delayBeforeShot, BundleKey reloadIterationTime, BundleKey reloadRoundsPerIteration, BundleKey strayFactorHorizontal, BundleKey strayFactorVertical, BundleKey aimDistance, BundleKey customRange, BundleKey projectileSpeed)
            {
                Damage = damage;
                MultipleTargets = multipleTargets;
                TimeBetweenShots = timeBetweenShots;
                TimeScalePoints = timeScalePoints;
                TimeScalePointsUpSpeed = timeScalePointsUpSpeed;
                TimeScalePointsDownSpeed = timeScalePointsDownSpeed;
                MinTimeBetweenShots = minTimeBetweenShots;
                MaxTimeBetweenShots = maxTimeBetweenShots;
                BurstSize = burstSize;
                ClipSize = clipSize;
                RoundsPerShot = roundsPerShot;
                ProjectilesInRound = projectilesInRound;
                DelayBeforeShot = delayBeforeShot;
                ReloadIterationTime = reloadIterationTime;
                ReloadRoundsPerIteration = reloadRoundsPerIteration;
                StrayFactorHorizontal = strayFactorHorizontal;
                StrayFactorVertical = strayFactorVertical;
                AimDistance = aimDistance;
                CustomRange = customRange;
                ProjectileSpeed = projectileSpeed;
            }

            /// <summary>
            /// A null, empty or whitespace prefix returns this same instance, so callers may get
            /// back the shared Weapon object. Any other prefix is used exactly as given, spaces
            /// included, and a new set is built by concatenation. For example, With("Sniper") gives
            /// Damage "SniperDamage" and ClipSize "SniperClipSize".
            /// </summary>
            public WeaponKeys With(string balancePrefix)
            {
                if (string.IsNullOrWhiteSpace(balancePrefix))
                {
                    return this;
                }

                // AsString turns each current key back into text before the prefix is added.
                // Calling With on an already prefixed set therefore stacks prefixes:
                // With("A").With("B") gives Damage "BADamage".
                return new WeaponKeys(
                    (BundleKey)(balancePrefix + Damage.AsString()), 
                    (BundleKey)(balancePrefix + MultipleTargets.AsString()),
                    (BundleKey)(balancePrefix + TimeBetweenShots.AsString()), 
                    (BundleKey)(balancePrefix + TimeScalePoints.AsString()), 
                    (BundleKey)(balancePrefix + TimeScalePointsUpSpeed.AsString()), 
                    (BundleKey)(balancePrefix + TimeScalePointsDownSpeed.AsString()),
                    (BundleKey) (balancePrefix + MinTimeBetweenShots.AsString()),
                    (BundleKey) (balancePrefix + MaxTimeBetweenShots.AsString()),
                    (BundleKey) (balancePrefix + BurstSize.AsString()), 
                    (BundleKey) (balancePrefix + ClipSize.AsString()),
                    (BundleKey) (balancePrefix + RoundsPerShot.AsString()),
                    (BundleKey) (balancePrefix + ProjectilesInRound.AsString()),
                    (BundleKey) (balancePrefix + DelayBeforeShot.AsString()), 
                    (BundleKey) (balancePrefix + ReloadIterationTime.AsString()), 
                    (BundleKey) (balancePrefix + ReloadRoundsPerIteration.AsString()), 
                    (BundleKey) (balancePrefix + StrayFactorHorizontal.AsString()), 
                    (BundleKey) (balancePrefix + StrayFactorVertical.AsString()), 
                    (BundleKey) (balancePrefix + AimDistance.AsString()), 
                    (BundleKey) (balancePrefix + CustomRange.AsString()),
                    (BundleKey) (balancePrefix + ProjectileSpeed.AsString()));
            }
        }
        
        /// <summary>
        /// This set has no With, so its names cannot be prefixed.
        /// </summary>
        public class FactionAbilityKeys
        {
            public readonly BundleKey Behaviour = "Behaviour";
            public readonly BundleKey Regen = "Regen";
            public readonly BundleKey Speed = "Speed";
            public readonly BundleKey Duration = "Duration";
            public readonly BundleKey ReactivationBarrier = "ReactivationBarrier";
            public readonly BundleKey StackDamageMod = "StackDamageMod";
            public readonly BundleKey StackActivationThresholdMod = "StackActivationThresholdMod";
            public readonly BundleKey StackAdditionalCount = "StackAdditionalCount";
            public readonly BundleKey RegenOnStack = "RegenOnStack";
        }
        
        /// <summary>
        /// Every literal here carries an "EnergyShield" start that the member names lack. This
        /// keeps HitPoints distinct from Character.HitPoints ("HP") and from
        /// BastionRegeneration.HitPointsPerTick.
        /// </summary>
        public class EnergyShieldKeys
        {
            public readonly BundleKey HitPoints = "EnergyShieldHitPoints";
            public readonly BundleKey Cooldown = "EnergyShieldCooldown";
            public readonly BundleKey HitPointsPerTick = "EnergyShieldHitPointsPerTick";
            public readonly BundleKey TickTime = "EnergyShieldTickTime";
        }

        /// <summary>
        /// HitPointsPerTick and TickTime share member names with EnergyShieldKeys but map to
        /// "Regeneration..." literals. Picking the wrong set therefore gives a different key with
        /// no compile error.
        /// </summary>
        public class BastionRegenerationKeys
        {
            public readonly BundleKey HitPointsPerTick = "RegenerationHitPointsPerTick";
            public readonly BundleKey TickTime = "RegenerationTickTime";
            public readonly BundleKey RegenerationSegments = "RegenerationSegments";
        }
    }
}
