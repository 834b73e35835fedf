/*
 * Draws the ballistic arc of a weapon's projectile from its first spawn point toward the
 * character's aim point, and a radius marker sized to the weapon's hexagon damage zone. Both views
 * are scene objects that are moved under the environment parent and switched on and off, not
 * created or destroyed. `CheckAndInitView` reads the trajectory settings, projectile description
 * and damage zone from `weaponViewController`. It throws if any is missing or the zone is not a
 * `HexagonDamageZoneDescription`. It runs once through `_isInit`, from `Awake` or `Show`,
 * whichever comes first.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Features.Abilities.ViewGuidelines;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class SpitfireAbilityGuideline : MonoBehaviour, IAbilityGuideline
    {
        [SerializeField] private ViewParabolicTrajectoryGuideline trajectoryViewPrefab;

        [SerializeField] private WeaponViewController weaponViewController;

        [SerializeField] private ViewRadiusGuideline radiusGuideline;

        /// <summary>
        /// The simulation stops adding points once the path length passes this value.
        /// </summary>
        [SerializeField] private float maxLength = 1000f;

        private GuidelineEnvironment _environment;
        private ClientEntity _character;
        private readonly Trajectory _trajectory = new Trajectory();

        private BallisticTrajectoryFactory _trajectoryFactory;
        private SimpleProjectileDescription _projectileDescription;
        private IBallisticTrajectorySettings _ballisticTrajectorySettings;
        /// <summary>
        /// Full marker radius computed once from the hexagon zone.
        /// </summary>
        private float _radius;
        private bool _isInit;
        public bool IsActive { get; private set; }

        private void Awake()
        {
            // `radiusGuideline.Init` here is paired with `Uninit` in `OnDestroy`.
            CheckAndInitView();
            radiusGuideline.Init();
        }

        private void OnDestroy()
        {
            radiusGuideline.Uninit();
        }

        private void CheckAndInitView()
        {
            if (_isInit)
            {
                return;
            }

            _ballisticTrajectorySettings = weaponViewController.GetComponent<IBallisticTrajectorySettings>();
            if (_ballisticTrajectorySettings == null)
            {
                throw new Exception("Failed to find IBallisticTrajectorySettings component in weaponViewController");
            }

            _trajectoryFactory = new BallisticTrajectoryFactory(_ballisticTrajectorySettings);
            _projectileDescription = weaponViewController.GetComponent<SimpleProjectileDescription>();
            if (_projectileDescription == null)
            {
                throw new Exception("Failed to find SimpleProjectileDescription component in weaponViewController");
            }

            var weaponDamageZoneSettings =
                weaponViewController.GetComponent<WeaponDamageZoneSettings>();
            
            if (weaponDamageZoneSettings == null)
            {
                throw new Exception(
                    "Failed to find WeaponDamageZoneSettings component in weaponViewController");
            }

            if (weaponDamageZoneSettings.damageZone is not HexagonDamageZoneDescription zoneDescription)
            {
                throw new Exception("Component WeaponDamageZoneSettings should reference HexagonDamageZoneDescription zone");
            }

            // Switches both views off at setup, so nothing shows before `Show`; this also leaves
            // `IsActive` false.
            Hide(out _);
            _radius = GetFullRadius(zoneDescription);
            _isInit = true;
        }

        public void Show(GuidelineEnvironment environment)
        {
            _environment = environment;
            var ownerClientTransportServerEntity =
                _environment.EcsContexts.server.GetEntityWithActor(_environment.EcsContexts.client.localPlayer.Id);
            _character = _environment.EcsContexts.client.GetEntityWithEntityIdentity(ownerClientTransportServerEntity
                .spawnedCharacter.CharacterId);
            // Does nothing if `Awake` already initialized.
            CheckAndInitView();
            IsActive = true;
            InitTrajectoryDrawer();
            InitMarker();
        }

        private void InitTrajectoryDrawer()
        {
            var trajectoryPrefabTransform = trajectoryViewPrefab.transform;
            // Reparents with `worldPositionStays` false, then resets the world position and
            // rotation, so the drawn points are treated as world coordinates.
            trajectoryPrefabTransform.SetParent(_environment.Parent, false);
            trajectoryPrefabTransform.position = Vector3.zero;
            trajectoryPrefabTransform.rotation = Quaternion.identity;
            trajectoryViewPrefab.gameObject.SetActive(true);
        }

        public void Execute(float deltaTime)
        {
            // Without an aim point nothing is redrawn, and the last drawing stays visible.
            if (!_character.hasAimPoint)
            {
                return;
            }

            BuildTrajectory();
            var cameraTransform = _environment.EcsContexts.client.camera.Camera.Camera.transform;
            radiusGuideline.Draw(cameraTransform.position, _trajectory.LastPoint, _radius);
        }

        private void BuildTrajectory()
        {
            var targetPosition = _character.aimPoint.value;
            // Only the first spawn point is used; the array must not be empty.
            var fromPosition = weaponViewController.projectileSpawnPoints[0].position;
            var projectileSpeed = _projectileDescription.Speed;
            var ballisticAngle =
                _trajectoryFactory.GetInitialAngle(projectileSpeed, fromPosition, targetPosition);
            var lateralDirection =
                (targetPosition - fromPosition).ToLateral().normalized;
            // `GetInitialAngle` gives degrees, which are converted to radians here.
            var rangelate0Angle = (float)(Mathf.Deg2Rad * ballisticAngle);

            var cos = Mathf.Cos(rangelate0Angle);
            var sin = Mathf.Sin(rangelate0Angle);
            // Splits the speed into vertical and horizontal parts: at 30° and speed 20, the
            // velocity is 10 upward plus 17.32 along `lateralDirection`.
            var velocity = (Vector3.up * sin + lateralDirection * cos) * projectileSpeed;
            _trajectory.Clear();
            _trajectory.AddPoint(fromPosition);
            // The loop has no step limit; it ends only on a hit or once `Distance` exceeds
            // `maxLength`. At least one step always runs.
            do
            {
                var newPoint = ParabolicTrajectory.Instance.Next(_trajectory.LastPoint,
                    _ballisticTrajectorySettings.Gravitation, Time.fixedDeltaTime, ref velocity);
                var displacement = newPoint - _trajectory.LastPoint;
                // `Physics.Raycast` returns the closest hit on layer mask 1 along the segment, and
                // that point ends the path.
                if (Physics.Raycast(new Ray(_trajectory.LastPoint, displacement.normalized), out var hitInfo,
                        displacement.magnitude, 1))
                {
                    _trajectory.AddPoint(hitInfo.point);
                    break;
                }
                
                _trajectory.AddPoint(newPoint);
            } while (_trajectory.Distance <= maxLength);
            
            // The drawn data refers to the trajectory's internal list, which the next
            // `BuildTrajectory` clears.
            trajectoryViewPrefab.Draw(_trajectory.ToTrajectoryData());
        }

        public void Hide(out bool shouldApplyAbility)
        {
            radiusGuideline.gameObject.SetActive(false);
            trajectoryViewPrefab.gameObject.SetActive(false);
            IsActive = false;
            // Always true; this guideline stores no target for the ability.
            shouldApplyAbility = true;
        }

        private void InitMarker()
        {
            radiusGuideline.transform.SetParent(_environment.Parent, false);
            radiusGuideline.gameObject.SetActive(true);
        }

        /// <summary>
        /// Multiplies the zone radius by the generator's neighbor radius, for example 3 × 1.5 =
        /// 4.5. Throws if the zone asset has no `HexDamageZoneGenerator`.
        /// </summary>
        private static float GetFullRadius(HexagonDamageZoneDescription zoneDescription)
        {
            var hexDamageZoneGenerator = zoneDescription.asset.GetComponent<HexDamageZoneGenerator>();
            if (hexDamageZoneGenerator == null)
            {
                throw new Exception(
                    "this method is not implemented for any different case other than ClientDamageZoneViewController");
            }

            return zoneDescription.zoneRadius * hexDamageZoneGenerator.neighborRadius;
        }

        /// <summary>
        /// Collects points along with a running path length; the first point adds nothing to the
        /// length.
        /// </summary>
        private class Trajectory
        {
            public Vector3 LastPoint { get; private set; }
            public float Distance { get; private set; }
            private List<Vector3> Points { get; } = new List<Vector3>();

            public void AddPoint(Vector3 newPoint)
            {
                Distance += Points.Count > 0 ? Vector3.Distance(LastPoint, newPoint) : 0f;
                LastPoint = newPoint;
                Points.Add(newPoint);
            }

            public void Clear()
            {
                Distance = 0;
                Points.Clear();
                // Only a reset; `AddPoint` uses the distance to `LastPoint` only when points
                // already exist.
                LastPoint = Vector3.zero;
            }

            public ParabolicTrajectoryBuildData ToTrajectoryData() => 
                new ParabolicTrajectoryBuildData(Points, Distance);
        }
    }
}
