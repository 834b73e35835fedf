/*
 * Holds a weapon's scene view and its balance data. Inspector values become attribute definitions
 * in Prepare, which Awake calls, and are exposed through IWeaponBalanceDescription. InitializeView
 * sorts projectile spawn points into restricted and unrestricted sets, gives a zero aim distance a
 * default, builds the muzzle mount points and adds dynamic stray to the entity when configured.
 * When the weapon is mounted, the node's deviation limits are copied and the weapon binds to a
 * parent mount device; DestroyView unbinds it. UpdateTargetFocus turns the transform toward an aim
 * point within those limits, unless a WeaponMountSettings component is present.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Serialization;
using Random = System.Random;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponViewController : ViewControllerBase, IWeaponViewController, IWeaponDescription, IHierarchyMountCallback
    {
        private static readonly ILog Log = LogManager.CreateLog<WeaponViewController>();
        
        /// <summary>
        /// Built by InitializeMuzzles with one entry per muzzleSpawnPoints element, in the same
        /// order.
        /// </summary>
        private MuzzleMountPoint[] _muzzleSpawnPoint;
        /// <summary>
        /// Filled on the first ProjectileFactories read and then reused.
        /// </summary>
        private IProjectileFactory[] _projectileFactory;
        /// <summary>
        /// Built on the first CreateShootingSpeed call and then returned as it is.
        /// </summary>
        private Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings _shootingSpeed;
        private Maybe<WeaponBurstModeDescription>? _burstMode;
        /// <summary>
        /// Set in InitializeView; when true, RemoveTargetFocus and UpdateTargetFocus leave the
        /// transform alone.
        /// </summary>
        private bool _useWeaponMountSettings;

        public uint damage = 1000;

        [FormerlySerializedAs("ClipCapacity")]
        [Range(1, 10000)]
        public uint clipCapacity = 100;

        [FormerlySerializedAs("RoundsPerShot")]
        [Range(1, 1000)]
        public uint roundsPerShot = 1;

        [FormerlySerializedAs("ProjectilesPerShot")]
        [Range(1, 100)]
        public uint projectilesPerShot = 1;

        /// <summary>
        /// Damage dispersion horizontal coefficient. 
        /// </summary>
        [FormerlySerializedAs("StrayFactorHorizontal")]
        [Range(0, 10)]
        public float strayFactorHorizontal = 1;

        /// <summary>
        /// Damage dispersion vertical coefficient. 
        /// </summary>
        [FormerlySerializedAs("StrayFactorVertical")]
        [Range(0, 10)]
        public float strayFactorVertical = 1;

        /// <summary>
        /// Seconds spent on reload iteration
        /// </summary>
        [Range(0, 60)]
        public float reloadIterationTime = 5;

        /// <summary>
        /// Amount of ammo restored per reload iteration
        /// </summary>
        [Range(1, 1000)]
        public uint reloadRoundsPerTick = 1;

        [Header("----------------------------------------------------------------------------------")]
        [Header("If set overrides all projectile settings which specified in the weapon")]
        [SerializeField]
        public ProjectileSettings projectile;
        [Header("----------------------------------------------------------------------------------")]
        
        [FormerlySerializedAs("ProjectileSpawnPoints")]
        public Transform[] projectileSpawnPoints;
        
        /// <summary>
        /// Cleared and refilled on every InitializeView call.
        /// </summary>
        private readonly ProjectileSpawnPoints _projectileSpawnPoints = new ProjectileSpawnPoints();

        public float horizontalLeftDeviationDegrees = 20;
        public float horizontalRightDeviationDegrees = 20;
        public float verticalTopDeviationDegrees = 15;
        public float verticalBottomDeviationDegrees = 15;

        [Range(0, 1000)]
        public float aimSpeedMillis = 500; // the weapon rotation speed to the target, [deg./milliseconds]

        public ExtendedAssetGameObjectReference muzzlePrefab;
        public ViewVariantSettings muzzleVariantView;
        public List<Transform> muzzleSpawnPoints;

        public float beforeShotDelay;
        public float muzzleLifeTime = 1f;
        public bool dontShootWithoutTarget;
        public bool reloadAllowsShooting;

        [SerializeField]
        public ProjectileRandomizationSettings randomization;

        [Range(0, 10_000)] 
        public float aimDistance;

        [Range(0, 10_000)]
        [Tooltip("GD sets a distance for UI markers. If 0 - distance will be taken from Aim Distance")] 
        public float customRange;

        [Header("Burst")]
        public uint burstSize;

        public float burstShotDelay;
        
        [SerializeField]
        private HitDescription hitDescription;

        [SerializeField]
        private Sprite battleHudIcon;

        [SerializeField]
        public bool lockRotation;

        [Header("Effect as particle system")]
        [SerializeField]
        private bool isEapEnabled;
        [SerializeField]
        private AssetReferenceGameObject projectileSystem;
        [SerializeField]
        private AssetReferenceGameObject muzzleSystem;
        [SerializeField]
        private AssetReferenceGameObject hitSystem;

        /// <summary>
        /// These hold the inspector values as they were when Prepare last ran; later changes to the
        /// public fields don't reach them until Prepare runs again.
        /// </summary>
        private AttributeValueDefinition<int> _damage;
        private AttributeValueDefinition<uint> _clipSize;
        private AttributeValueDefinition<uint> _roundsPerShot;
        private AttributeValueDefinition<uint> _projectilesInRound;
        private AttributeValueDefinition<float> _beforeShotDelay;
        private AttributeValueDefinition<float> _reloadIterationTime;
        private AttributeValueDefinition<uint> _reloadRoundsPerIteration;
        private AttributeValueDefinition<float> _strayFactorHorizontal;
        private AttributeValueDefinition<float> _strayFactorVertical;
        private AttributeValueDefinition<float> _aimDistance;
        private AttributeValueDefinition<float> _customRange;

        /// <summary> Next muzzle index that will be activated </summary>
        private int _muzzleIndex;
        private IMountDeviceViewController _mountDevice;

        private void Awake()
        {
            Prepare();
        }

        public void Prepare()
        {
            var weaponAttributesKeys = MetaPredefinedAttributes.Weapon;
            // The uint damage is cast to int for the attribute.
            _damage = AttributDefinition.Int(weaponAttributesKeys.Damage, (int) damage);
            _clipSize = AttributDefinition.UInt(weaponAttributesKeys.ClipSize, clipCapacity);
            _roundsPerShot = AttributDefinition.UInt(weaponAttributesKeys.RoundsPerShot, roundsPerShot);
            _projectilesInRound = AttributDefinition.UInt(weaponAttributesKeys.ProjectilesInRound, projectilesPerShot);
            _beforeShotDelay = AttributDefinition.Float(weaponAttributesKeys.DelayBeforeShot, beforeShotDelay);
            _reloadIterationTime = AttributDefinition.Float(weaponAttributesKeys.ReloadIterationTime, reloadIterationTime);
            _reloadRoundsPerIteration = AttributDefinition.UInt(weaponAttributesKeys.ReloadRoundsPerIteration, reloadRoundsPerTick);
            _strayFactorHorizontal = AttributDefinition.Float(weaponAttributesKeys.StrayFactorHorizontal, strayFactorHorizontal);
            _strayFactorVertical = AttributDefinition.Float(weaponAttributesKeys.StrayFactorVertical, strayFactorVertical);
            _aimDistance = AttributDefinition.Float(weaponAttributesKeys.AimDistance, aimDistance);
            _customRange = AttributDefinition.Float(weaponAttributesKeys.CustomRange, customRange);
        }


        #region IWeaponBalanceDescription

        string IWeaponDescription.MuzzleVfx
        {
            get
            {
                // A projectile settings asset takes priority; with neither it nor a muzzle
                // variant, the result is an empty string.
                if (projectile)
                {
                    return projectile.muzzleVfxView.GetAssetVariant();
                }
                return muzzleVariantView ? muzzleVariantView.GetAssetVariant() : string.Empty;
            }
        }

        AttributeValueDefinition<int> IWeaponBalanceDescription.Damage => _damage;

        AttributeValueDefinition<uint> IWeaponBalanceDescription.ClipSize => _clipSize;

        AttributeValueDefinition<uint> IWeaponBalanceDescription.RoundsPerShot => _roundsPerShot;

        AttributeValueDefinition<uint> IWeaponBalanceDescription.ProjectilesInRound => _projectilesInRound;

        AttributeValueDefinition<float> IWeaponBalanceDescription.BeforeShotDelay => _beforeShotDelay;
        AttributeValueDefinition<float> IWeaponBalanceDescription.ReloadIterationTime => _reloadIterationTime;
        AttributeValueDefinition<uint> IWeaponBalanceDescription.ReloadRoundsPerIteration => _reloadRoundsPerIteration;

        AttributeValueDefinition<float> IWeaponBalanceDescription.StrayFactorHorizontal => _strayFactorHorizontal;
        AttributeValueDefinition<float> IWeaponBalanceDescription.StrayFactorVertical => _strayFactorVertical;
        AttributeValueDefinition<float> IWeaponBalanceDescription.AimDistance => _aimDistance;
        AttributeValueDefinition<float> IWeaponBalanceDescription.CustomRange => _customRange;

        bool IWeaponBalanceDescription.DontShootWithoutTarget => dontShootWithoutTarget;
        bool IWeaponBalanceDescription.ReloadAllowsShoot => reloadAllowsShooting;

        /// <summary>
        /// A null randomization becomes None, so callers don't need a null check.
        /// </summary>
        Maybe<ProjectileRandomizationSettings> IWeaponBalanceDescription.Randomization =>
            randomization != null ? Maybe<ProjectileRandomizationSettings>.Some(randomization) 
                : Maybe<ProjectileRandomizationSettings>.None;

        /// <summary>
        /// A projectile settings asset overrides the serialized hit description.
        /// </summary>
        IHitDescription IWeaponBalanceDescription.HitDescriptions => projectile == null ? hitDescription : projectile.hitRules;

        public Sprite BattleHudIcon => battleHudIcon;

        /// <summary>
        /// The result is cached once built. Projectile settings produce one ProjectilesFactory;
        /// otherwise the factory component on this GameObject is used, and if there is none the
        /// array holds a single null entry.
        /// </summary>
        IProjectileFactory[] IWeaponBalanceDescription.ProjectileFactories {
            get
            {
                if (_projectileFactory != null) return _projectileFactory;
                if (projectile != null)
                {
                    _projectileFactory = new IProjectileFactory[] {new ProjectilesFactory(projectile)};
                    return _projectileFactory;
                }
                _projectileFactory = new[] {GetComponent<IProjectileFactory>()};
                return _projectileFactory;
            }
        }

        bool IWeaponBalanceDescription.LockRotation => lockRotation;

        Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings IWeaponBalanceDescription.CreateShootingSpeed(WeaponDescription weaponDescription,
            int level,
            IReadOnlyDictionary<int, int> perksLevels)
        {
            // The cache ignores the arguments of later calls, so the first weapon description,
            // level and perk levels decide the result.
            if (_shootingSpeed == null)
            {
                _shootingSpeed = WeaponShootingSpeedFactory.CreateShootingSpeed(gameObject, weaponDescription, level, perksLevels);
            }
            return _shootingSpeed;
        }

        Maybe<WeaponBurstModeDescription> IWeaponBalanceDescription.CreateBurstSettings(WeaponDescription weaponConfig,
            int weaponLevel,
            IReadOnlyDictionary<int, int> weaponPerksLevels)
        {
            // A BurstSize value from the weapon config overrides the inspector burstSize.
            var weaponBurstSize = weaponConfig.GetActualValue(weaponLevel, weaponPerksLevels, MetaPredefinedAttributes.Weapon.BurstSize)
                                      .Map(a => (uint)a.AsInt()).GetOrElse(this.burstSize);
            // A size of 0 or 1 means no burst. For example, with no config value, burstSize 3 and
            // burstShotDelay 0.1, the result is Some(3, 0.1).
            if (weaponBurstSize <= 1) return Maybe<WeaponBurstModeDescription>.None;

            var weaponBurstShotDelay = (float)weaponConfig.GetActualValue(weaponLevel, weaponPerksLevels, MetaPredefinedAttributes.Weapon.BurstShotDelay)
                                                   .Map(a => (float)a.AsDouble()).GetOrElse(this.burstShotDelay);
            return Maybe<WeaponBurstModeDescription>.Some(new WeaponBurstModeDescription(weaponBurstSize, weaponBurstShotDelay));
        }

        #endregion IWeaponBalanceDescription

        public void OnMounted(IHierarchyNode mountNode)
        {
            // Limits are copied only when the node provides them; the mount device is looked up on
            // every mount either way.
            if (mountNode is IWeaponMoveRestrictions weaponMoveRestrictions)
            {
                ApplyWeaponMoveRestrictions(weaponMoveRestrictions);
            }

            SetupMountDevice();
        }

        private void ApplyWeaponMoveRestrictions(IWeaponMoveRestrictions restrictions)
        {
            horizontalLeftDeviationDegrees = restrictions.HorizontalLeftDeviationDegrees;
            horizontalRightDeviationDegrees = restrictions.HorizontalRightDeviationDegrees;
            verticalTopDeviationDegrees = restrictions.VerticalTopDeviationDegrees;
            verticalBottomDeviationDegrees = restrictions.VerticalBottomDeviationDegrees;
        }


        public ProjectileSpawnPoints ProjectileSpawnPoints => _projectileSpawnPoints;
        public MuzzleMountPoint MuzzleSpawnPoint
        {
            get
            {
                // The index moves forward before it is read. With 3 points and a starting index of
                // 0, calls return 1, 2, 0, 1 and so on; with one point, the result is always 0.
                _muzzleIndex++;
                if (_muzzleIndex >= muzzleSpawnPoints.Count)
                {
                    _muzzleIndex = 0;
                }
                
                // The wrap uses the list count but the read uses the array built in
                // InitializeMuzzles. If the list grew after that, a warning is logged and null is
                // returned.
                if (_muzzleIndex >= _muzzleSpawnPoint.Length)
                {
                    Log.Warn("Muzzle spawn point not found (weapon=" + name + "," + $"index={_muzzleIndex})");
                    return null;
                }
                
                return _muzzleSpawnPoint[_muzzleIndex];
            }
        }

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            // Base initialization comes first because AddDynamicStray below adds a component to
            // Entity.
            base.InitializeView(hierarchyLocator, contexts, entity);
            
            _useWeaponMountSettings = GetComponent<WeaponMountSettings>() != null;
            
            // Initialize projectile spawn points separated with mount point restrictions
            _projectileSpawnPoints.Clear();
            foreach (var spawnPointTransform in projectileSpawnPoints)
            {
                // Empty array slots are skipped.
                if (spawnPointTransform == null) continue;
                Maybe<IProjectileSpawnPointRestrictions> restrictions = GetSpawnPointRestrictions(spawnPointTransform);
                // Points with a restrictions component go to Restricted, all others to
                // NotRestricted.
                var spawnPoints = restrictions.HasValue ? _projectileSpawnPoints.Restricted : _projectileSpawnPoints.NotRestricted;
                spawnPoints.Add(new ProjectileSpawnPoint(spawnPointTransform, restrictions));
            }

            // Only the public field changes; the _aimDistance attribute made in Prepare keeps its
            // earlier value unless Prepare runs again.
            if (aimDistance <= 0.001)
            {
                aimDistance = 1000;
            }

            InitializeMuzzles();
            AddDynamicStray();
        }

        private void SetupMountDevice()
        {
            // Searches this GameObject and its parents.
            _mountDevice = GetComponentInParent<IMountDeviceViewController>();
            // Without an entity, the device is stored but not bound or locked.
            if (Entity != null)
            {
                _mountDevice?.LockRotation(Entity.weaponBalance.lockRotation);
                _mountDevice?.SetWeaponEntity(Entity);
            }
        }

        private void InitializeMuzzles()
        {
            // Rebuilt on every call, sized to the current list.
            _muzzleSpawnPoint = new MuzzleMountPoint[muzzleSpawnPoints.Count];

            for (var i = 0; i < muzzleSpawnPoints.Count; ++i)
            {
                var spawnPoint = muzzleSpawnPoints[i];
                _muzzleSpawnPoint[i] = new MuzzleMountPoint(spawnPoint);
            }
        }

        private void AddDynamicStray()
        {
            var strayConfiguration = GetComponent<WeaponDynamicStraySettings>();
            // Nothing is added when the component is missing or both stray axes are off.
            if (strayConfiguration == null || (strayConfiguration.useHorizontalStray == false && strayConfiguration.useVerticalStray == false))
            {
                return;
            }

            // All runtime stray values start at zero and both flags start false.
            Entity.AddWeaponDynamicStray(strayConfiguration.CreateSettings(),                   
                0f,
                0f,
                false,
                false,
                0f,
                0f);
        }

        public void RemoveTargetFocus()
        {
            if (this == null)
                return; // NOTE Object was already killed via Destroy()

            if (_useWeaponMountSettings)
                return;

            // The angles are written only when they differ from zero.
            if (transform.localEulerAngles != Vector3.zero)
            {
                transform.localEulerAngles = Vector3.zero;
            }
        }

        /// <summary>
        /// Turns the weapon toward the aim point, one bounded step per call. LookAt is used only to
        /// get target angles in local space; the final assignment replaces its rotation in the same
        /// call.
        /// </summary>
        public void UpdateTargetFocus(Vector3 aimPoint, float deltaTime)
        {
            if (_useWeaponMountSettings)
                return;

            var weaponTransform = transform;
            var startRotation = weaponTransform.localEulerAngles;

            weaponTransform.LookAt(aimPoint);

            var angles = weaponTransform.localEulerAngles;

            // Angles are read as signed values in -180..180 and then clamped. For example, a yaw
            // of 300 becomes -60 and clamps to -20 with a left limit of 20. Pitch (x) is limited
            // by the top limit on the negative side, and roll is always 0.
            var destination = new Vector3(
                ClampAngle(angles.x, -verticalTopDeviationDegrees, verticalBottomDeviationDegrees),
                ClampAngle(angles.y, -horizontalLeftDeviationDegrees, horizontalRightDeviationDegrees),
                0);

            // Signed start angles let MoveTowards cross zero the short way, for example from -10
            // to 10 rather than from 350 down to 10.
            var signedStartRotation = new Vector3(
                MathExt.ClampAngle180(startRotation.x),
                MathExt.ClampAngle180(startRotation.y),
                MathExt.ClampAngle180(startRotation.z));

            // The step allowed per call is aimSpeedMillis * 1000 * deltaTime, measured as distance
            // between the Euler angle vectors.
            weaponTransform.localEulerAngles =
                Vector3.MoveTowards(signedStartRotation, destination, aimSpeedMillis * 1000f * deltaTime);
        }

        /// <summary>
        /// Unity calls this in the editor when serialized values change. It stores the bitwise OR
        /// of all rule masks as the common mask; for example, masks 0b0010 and 0b0100 give 0b0110.
        /// </summary>
        public void OnValidate()
        {
            if (hitDescription == null || hitDescription.Rules == null)
            {
                return;
            }
            var mask = 0;
            foreach (RuleHitMaskDescription rule in hitDescription.Rules)
            {
                mask |= rule.mask.value;
            }
            hitDescription.commonMask = mask;
        }

        public bool TryGetEapSystemFor(WeaponEffect effect, out AssetReferenceGameObject systemReference)
        {
            systemReference = null;
            // This returns before the switch, so with the feature off even an unknown effect value
            // doesn't throw.
            if (!isEapEnabled)
            {
                return false;
            }
            
            switch (effect)
            {
                case WeaponEffect.Projectile: systemReference = projectileSystem; break;
                case WeaponEffect.Muzzle: systemReference = muzzleSystem; break;
                case WeaponEffect.Hit: systemReference = hitSystem; break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(effect), effect, null);
            }

            // True only when the selected reference is set and its runtime key is valid.
            return systemReference != null && systemReference.RuntimeKeyIsValid();
        }

        /// <summary>
        /// Try to get restrictions component placed as direct child in spawn point Transform or in any children Transform and return
        /// </summary>
        /// <param name="spawnPointTransform"></param>
        /// <returns></returns>
        private static Maybe<IProjectileSpawnPointRestrictions> GetSpawnPointRestrictions(Transform spawnPointTransform)
        {
            // A component on the spawn point itself is preferred; GetComponentInChildren also
            // searches the transform itself and then its descendants.
            var restrictions = 
                spawnPointTransform.GetComponent<IProjectileSpawnPointRestrictions>()
                ?? spawnPointTransform.GetComponentInChildren<IProjectileSpawnPointRestrictions>();

            return restrictions != null ? Maybe<IProjectileSpawnPointRestrictions>.Some(restrictions) : Maybe<IProjectileSpawnPointRestrictions>.None;
        }

        private static float ClampAngle(float angle, float min, float max)
        {
            // The angle is mapped to -180..180 before clamping, so wrapped Euler values such as
            // 350 are compared as -10.
            angle = MathExt.ClampAngle180(angle);
            return Mathf.Clamp(angle, min, max);
        }

        public override void DestroyView()
        {
            // The device is unbound before base teardown, so it stops pointing at this weapon's
            // entity.
            _mountDevice?.SetWeaponEntity(null);
            base.DestroyView();
        }
    }
}
