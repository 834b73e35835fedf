/*
 * Moves the local player's crosshair across the screen each frame and turns it into a world-space
 * aim point. Execute finds the live spawned character through the server and client contexts.
 * UpdateLocalAimCrosshair then picks a target screen position and steps the current crosshair
 * toward it at the configured speed. It projects the result into the world at a depth taken from
 * the aim target or from the character's weapons. The crosshair lands in the AimCrosshair
 * component, the world point goes through AimUtils.SetAimPoint, and the focused flag is recomputed
 * on every pass.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class AimPointMoveSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<AimPointMoveSystem>();

        /// <summary>
        /// Zero means no weapon distance found yet; DefaultAimDistance applies when no positive
        /// weapon distance turns up.
        /// </summary>
        private const float NotFoundAimDistance = 0f;
        private const float DefaultAimDistance = 500f;

        /// <summary>
        /// Compared with a squared screen distance, so focus needs the crosshair within 2 screen
        /// units of its target: an offset of (1,1) gives 2 and counts, while (2,0) gives 4 and does
        /// not.
        /// </summary>
        private const float FocusedActivationDist = 4f;

        private readonly Contexts _contexts;
        private readonly IScreenService _screen;
        private readonly ITimeService _time;
        private readonly IAimSettings _aimSettings;
        private readonly IAimZoneResolver _aimZoneResolver;
        private readonly IGroup<ClientEntity> _characters;

        public AimPointMoveSystem(
            Contexts contexts,
            IScreenService screen,
            ITimeService time,
            IAimSettings aimSettings, IAimZoneResolver aimZoneResolver)
        {
            _contexts = contexts;
            _screen = screen;
            _time = time;
            _aimSettings = aimSettings;
            _aimZoneResolver = aimZoneResolver;
        }

        public void Execute()
        {
            // Each guard returns without touching the crosshair. The last written position and aim
            // point stay as they were while there is no camera, no spawned character, a dead
            // server character or a client character without a view.
            if (!_contexts.client.hasCamera)
                return;

            var playerId = _contexts.client.localPlayer.Id;

            var serverPlayer = _contexts.server.GetEntityWithActor(playerId);
            if (serverPlayer == null || !serverPlayer.hasSpawnedCharacter)
                return;

            var characterId = serverPlayer.spawnedCharacter.CharacterId;

            var serverCharacter = _contexts.server.GetEntityWithEntityIdentity(characterId);
            if (serverCharacter == null || serverCharacter.hasDead)
                return;

            var character = _contexts.client.GetEntityWithEntityIdentity(characterId);
            if (character == null || !character.hasView)
                return;

            var dt = _time.TimeSinceLastFrameSeconds;
            UpdateLocalAimCrosshair(character, dt);
        }

        private void UpdateLocalAimCrosshair(ClientEntity character, float dt)
        {
            var camera = _contexts.client.camera.Camera;

            var targetCrosshairPosition = GetTargetCrosshairPosition(character, camera, out var focused);
            var currentCrosshairPosition = GetCurrentCrosshairPosition(character);

            var aimSpeed = GetAimSpeed();

            // MoveTowards never overshoots: with speed 1000 and dt 0.016 the crosshair moves at
            // most 16 units this frame, landing exactly on the target when it is closer than that.
            var newCrosshairPosition = Vector2.MoveTowards(currentCrosshairPosition, targetCrosshairPosition, aimSpeed * dt);

            // Focus needs both the verdict of the target rule and closeness after this frame's
            // move, so a locked target reports focus only once the crosshair has caught up.
            character.isAimPointFocused =
                focused &&
                (newCrosshairPosition - (Vector2)targetCrosshairPosition).sqrMagnitude < FocusedActivationDist;

            // The world point follows the moved crosshair, not the target, so the aim point lags
            // exactly as the crosshair does.
            var newAimPoint = GetAimPointInWorld(character, camera, newCrosshairPosition);
            
            SetCharacterCrosshairPosition(character, newCrosshairPosition);
            SetCharacterAimPoint(character, newAimPoint);
        }

        private Vector3 GetAimPointInWorld(ClientEntity character, ICamera camera, Vector3 crosshairPoint)
        {
            // Unity reads the z of the ScreenToWorldPoint input as world-unit distance from the
            // camera, so aimDistance sets how far along the crosshair ray the point lies.
            var aimDistance = GetAimDistance(character, camera);
            var crosshairInWorldPoint =
                camera.Camera.ScreenToWorldPoint(new Vector3(crosshairPoint.x, crosshairPoint.y, aimDistance));
            return crosshairInWorldPoint;
        }

        private float GetAimDistance(ClientEntity character, ICamera camera)
        {
            var clientContext = _contexts.client;
            var characterId = character.entityIdentity.value;

            // A resolvable aim target wins, and depth is the straight distance from camera to
            // target. An unresolved target only logs a warning and falls through to the weapon
            // distances.
            if (character.hasAimTarget)
            {
                var targetCharacter = clientContext.GetEntityWithEntityIdentity(character.aimTarget.id);
                if (targetCharacter != null)
                {
                    return Vector3.Distance(camera.Camera.transform.position, targetCharacter.position.value);
                }

                Log.Warn($"Aim target not found (target_id={character.aimTarget.id})");
            }

            var aimDistanceAlgo = GetAimDistanceAlgo();
            var aimDistance = NotFoundAimDistance;

            // Weapons are child entities carrying weapon balance. While the running value is not
            // positive, the next child's value replaces it instead of being combined. After that,
            // MinWeaponDistance keeps the smaller value and any other setting keeps the larger.
            // Weapons at 20 and 30 give 20 or 30 respectively, and no positive value at all gives
            // 500.
            foreach (var child in clientContext.GetEntitiesWithParent(characterId))
            {
                if (!child.hasWeaponBalance)
                    continue;

                var childAimDistance = child.weaponBalance.aimDistance;
                if (aimDistance <= 0f)
                {
                    aimDistance = childAimDistance;
                    continue;
                }

                aimDistance = aimDistanceAlgo switch
                {
                    AimDistanceAlgo.MinWeaponDistance => Mathf.Min(aimDistance, childAimDistance),
                    _ => Mathf.Max(aimDistance, childAimDistance)
                };
            }

            if (aimDistance > 0)
                return aimDistance;

            return DefaultAimDistance;
        }

        private void SetCharacterAimPoint(ClientEntity character, Vector3 newAimPoint)
        {
            Weapon.AimUtils.SetAimPoint(character, _contexts.client, newAimPoint);
        }

        private void SetCharacterCrosshairPosition(ClientEntity character, Vector2 newCrosshairPosition)
        {
            // Created on first use, so GetCurrentCrosshairPosition falls back to screen center
            // until then.
            if (character.hasAimCrosshair)
            {
                character.aimCrosshair.position = newCrosshairPosition;
            }
            else
            {
                character.AddAimCrosshair(newCrosshairPosition);
            }
        }

        /// <summary>
        /// With no usable target it returns screen center and focused stays false. A locked target
        /// is followed fully and reported focused. An unlocked target inside the yellow zone is
        /// followed only vertically, with x pinned to screen center, and is not focused; outside
        /// that zone it is followed fully and reported focused. Vector2 results widen to Vector3
        /// with z 0.
        /// </summary>
        private Vector3 GetTargetCrosshairPosition(
            ClientEntity character,
            ICamera camera,
            out bool focused)
        {
            focused = false;

            if (!character.hasAimTarget)
                return _screen.Center;

            var targetEntryId = character.aimTarget.id;
            var targetEntry = _contexts.client.GetEntityWithEntityIdentity(targetEntryId);
            if (targetEntry == null)
                return _screen.Center;

            if (!targetEntry.hasAimPointProvider)
                return _screen.Center;

            var provider = targetEntry.aimPointProvider.provider;
            // The aim point picked by aimPointIndex is projected to screen coordinates; its z
            // holds depth and is dropped by the returns below.
            var targetAimPoint = provider.GetAimPoint(character.aimTarget.aimPointIndex).position;
            Vector3 targetScreenPoint = camera.Camera.WorldToScreenPoint(targetAimPoint);

            if (character.isAimTargetLocked)
            {
                focused = true;
                return new Vector2(targetScreenPoint.x, targetScreenPoint.y);
            }

            if (_aimZoneResolver.IsInZone(AimZone.Yellow, targetScreenPoint))
            {
                return new Vector2(_screen.Center.x, targetScreenPoint.y);
            }

            focused = true;
            return new Vector2(targetScreenPoint.x, targetScreenPoint.y);
        }

        private Vector3 GetCurrentCrosshairPosition(ClientEntity character)
        {
            return character.hasAimCrosshair ? character.aimCrosshair.position : _screen.Center;
        }

        private float GetAimSpeed()
        {
            return _aimSettings.AimCrosshairSpeed;
        }

        private AimDistanceAlgo GetAimDistanceAlgo()
        {
            return _aimSettings.AimDistanceAlgo;
        }
    }
}
