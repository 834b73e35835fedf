/*
 * Chooses the local player's aim target from enemy entities visible on screen. Execute first makes
 * sure the player's actor, spawned character, camera and character entity all exist. It then
 * rebuilds the list of visible targets, ranked by screen zone and crosshair distance. From there
 * it either handles a pending next-target request, lets the optional hold logic keep the current
 * target, or resolves a target again from the ranked list. The visible list is rebuilt on every
 * run before any of these branches, because all three read it.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using WeaponAimUtils = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.AimUtils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public partial class AimResolveTargetSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<AimResolveTargetSystem>();
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerActorId;
        private readonly IAimZoneResolver _screenZone;
        private readonly ITimeService _timeService;
        /// <summary>
        /// Entity ids accepted during the current pass, which keeps an entity from appearing twice
        /// in _visibleTargets.
        /// </summary>
        private readonly HashSet<CcgEntityId> _processedTargets;

        private readonly IGroup<ClientEntity> _visibleTeam;
        /// <summary>
        /// Cleared and refilled on every Execute, then sorted by VisibleTargetComparator before
        /// being read.
        /// </summary>
        private readonly List<AimVisibleTarget> _visibleTargets;
        private readonly ICrosshairUI _crosshairUI;
        /// <summary>
        /// None when the settings provide no hold-target configuration, in which case the hold step
        /// is skipped entirely.
        /// </summary>
        private readonly Maybe<AimHoldTargetLogic> _holdTargetLogic;
        private float _aimTimeout;

        /// <summary>
        /// Only the hold-target settings are read from aimSettings. The VisibleTeam group is
        /// created once and kept up to date by the context as components change.
        /// </summary>
        public AimResolveTargetSystem(
            Contexts contexts,
            ITimeService timeService,
            IAimSettings aimSettings,
            IAimZoneResolver screenZone,
            CcgActorId playerActorId,
            ICrosshairUI crosshairUI)
        {
            _contexts = contexts;
            _timeService = timeService;
            _screenZone = screenZone;
            _playerActorId = playerActorId;
            _crosshairUI = crosshairUI;

            _processedTargets = new HashSet<CcgEntityId>();
            _visibleTeam = contexts.client.GetGroup(ClientMatcher.VisibleTeam);
            _visibleTargets = new List<AimVisibleTarget>();

            Maybe<HoldTargetSettings> holdTargetSettings = aimSettings.HoldTargetSettings;
            // Map builds the hold logic only when settings are present, passing the three timings
            // in constructor order.
            _holdTargetLogic = holdTargetSettings.Map(a => new AimHoldTargetLogic(
                a.ActivationTime,
                a.DeactivationTime,
                a.ManualLockDeactivationTime));
        }

        /// <summary>
        /// A switch request steps to the neighbouring target. Otherwise the hold logic may keep the
        /// current target; failing that, the target is resolved from the visible ones.
        /// </summary>
        public void Execute()
        {
            // If any required piece is missing, the frame is skipped without touching the current
            // target or the multiple-targets list.
            if (!ReadyToResolveTargets(out ServerEntity actor, out Team playerTeam, out ICamera camera,
                    out ClientEntity playerCharacter))
            {
                return;
            }

            EnumerateVisibleTargets(playerTeam, playerCharacter, actor, camera);

            if (playerCharacter.hasNextTargetRequest)
            {
                // With no current target there is nothing to step from, so the request is simply
                // consumed.
                if (playerCharacter.hasAimTarget)
                {
                    SelectNextTarget(playerCharacter, playerCharacter.nextTargetRequest.isForward);
                }

                // The request is removed whether or not a step happened, so it acts only once.
                // Returning here also skips the hold logic and normal resolution for this frame.
                playerCharacter.RemoveNextTargetRequest();
                return;
            }

            // The hold logic receives the frame delta in seconds. When it returns true, normal
            // resolution is skipped for this frame.
            if (_holdTargetLogic.TryGet(out AimHoldTargetLogic holdTargetLogic)
                && holdTargetLogic.HoldPlayerTarget(playerCharacter, _contexts.client, _visibleTargets,
                    _timeService.TimeSinceLastFrameSeconds))
            {
                return;
            }

            ResolvePlayerTarget(playerCharacter);
        }

        /// <summary>
        /// Finds the current target in the sorted list and moves one place forward or backward,
        /// wrapping around at either end. If the current target is not in the list, nothing
        /// changes.
        /// </summary>
        private void SelectNextTarget(ClientEntity playerCharacter, bool isForward)
        {
            for (var i = 0; i < _visibleTargets.Count; i++)
            {
                AimVisibleTarget current = _visibleTargets[i];
                if (playerCharacter.aimTarget.id == current.EntityId)
                {
                    var direction = isForward ? 1 : -1;
                    int count = _visibleTargets.Count;
                    // Adding count keeps the index non-negative before the modulo. Example with 3
                    // targets: backward from index 0 gives (0 - 1 + 3) % 3 = 2, and forward from
                    // index 2 gives (2 + 1 + 3) % 3 = 0. With one target, the step lands on that
                    // same target.
                    AimVisibleTarget visibleTarget = _visibleTargets[(i + direction + count) % count];

                    CcgEntityId entityId = visibleTarget.EntityId;
                    var aimPointIndex = (byte) visibleTarget.AimPointIndex;
                    AimZoneKind aimZoneKind = GetAimZoneKind(visibleTarget.AimZone);
                    WeaponAimUtils.SetAimTarget(playerCharacter, _contexts.client, entityId, aimPointIndex, aimZoneKind);
                    playerCharacter.AddReplication<AimTargetComponent>();
                    return;
                }
            }
        }

        /// <summary>
        /// Records every visible target as an entry. It then takes the first target, in sorted
        /// order, that is in the Red or Orange zone or is already the current target. If none
        /// qualifies, any existing target is cleared.
        /// </summary>
        private void ResolvePlayerTarget(ClientEntity playerCharacter)
        {
            AimMultipleTargetsComponent aimMultipleTargx = EntityUtils.GetOrAdd<AimMultipleTargetsComponent>(playerCharacter);
            // The component returned by GetOrAdd may not have a list yet. Once created, the list
            // is reused and cleared on each pass instead of being allocated again.
            aimMultipleTargx.entries ??= new List<AimMultipleTargetEntry>();

            aimMultipleTargx.entries.Clear();
            bool targeted = false;
            foreach (AimVisibleTarget visibleTarget in _visibleTargets)
            {
                CcgEntityId entityId = visibleTarget.EntityId;
                var aimPointIndex = (byte) visibleTarget.AimPointIndex;
                AimZone aimZone = visibleTarget.AimZone;
                AimZoneKind aimZoneKind = GetAimZoneKind(aimZone);

                aimMultipleTargx.entries.Add(new AimMultipleTargetEntry(entityId, aimZoneKind, aimPointIndex));

                // After a target is chosen the loop keeps going, so every visible entity still
                // ends up in the entries list.
                if (targeted)
                {
                    continue;
                }

                // A Red or Orange target is taken if the sorted list reaches it before the current
                // target.
                if (aimZone == AimZone.Red || aimZone == AimZone.Orange)
                {
                    WeaponAimUtils.SetAimTarget(playerCharacter, _contexts.client, entityId, aimPointIndex, aimZoneKind);
                    playerCharacter.AddReplication<AimTargetComponent>();
                    targeted = true;
                    continue;
                }

                // Any other zone keeps a target only if it is already the current one, so a Yellow
                // target is never newly acquired here.
                if (playerCharacter.hasAimTarget && entityId == playerCharacter.aimTarget.id)
                {
                    WeaponAimUtils.SetAimTarget(playerCharacter, _contexts.client, entityId, aimPointIndex, aimZoneKind);
                    playerCharacter.AddReplication<AimTargetComponent>();
                    targeted = true;
                    continue;
                }
            }

            // The clear happens only when a target exists, so frames that start without a target
            // do no work here.
            if (!targeted && playerCharacter.hasAimTarget)
            {
                WeaponAimUtils.ClearAimTarget(playerCharacter, _contexts.client);
            }
        }

        private void EnumerateVisibleTargets(Team playerTeam, ClientEntity playerCharacter, ServerEntity actor,
            ICamera camera)
        {
            _processedTargets.Clear();
            _visibleTargets.Clear();

            ServerContext server = _contexts.server;
            // The crosshair position is read once, so every candidate is measured against the same
            // point.
            Vector2 position = _crosshairUI.CaptureTargetPosition;
            foreach (ClientEntity visibleEntity in _visibleTeam)
            {
                if (!IsEnemy(server, visibleEntity, playerTeam))
                {
                    continue;
                }

                TryAddVisibleTarget(visibleEntity, playerCharacter, actor, camera, position);
            }

            // This sort sets the order used by both SelectNextTarget and ResolvePlayerTarget.
            _visibleTargets.Sort(VisibleTargetComparator.Instance);
        }

        /// <summary>
        /// Entities without an owner count as enemies. An owned entity is an enemy when its owner
        /// actor has no team or a different team. An owner actor that cannot be found is logged and
        /// the entity is excluded. Example: a player without a team gets Team.None, so an owner
        /// whose team is also None is treated as friendly.
        /// </summary>
        private static bool IsEnemy(ServerContext server, ClientEntity visibleEntity, Team playerTeam)
        {
            if (!visibleEntity.hasOwnerId)
            {
                return true;
            }

            CcgActorId ownerActor = visibleEntity.ownerId.Value;
            ServerEntity actor = server.GetEntityWithActor(ownerActor);
            if (actor == null)
            {
                Log.Error($"Can't resolve target. Actor not found (actor_id={ownerActor})");
                return false;
            }

            return !actor.hasTeam || actor.team.value != playerTeam;
        }

        /// <summary>
        /// The out values are given defaults first so every early return leaves them assigned.
        /// </summary>
        private bool ReadyToResolveTargets(out ServerEntity actor, out Team playerTeam, out ICamera camera,
            out ClientEntity playerCharacter)
        {
            playerTeam = default;
            camera = default;
            playerCharacter = default;

            actor = _contexts.server.GetEntityWithActor(_playerActorId);
            if (actor == null)
            {
                return false;
            }

            if (!actor.hasSpawnedCharacter)
            {
                return false;
            }

            if (!_contexts.client.hasCamera)
            {
                return false;
            }

            // A player actor without a Team component is treated as Team.None.
            playerTeam = actor.hasTeam ? actor.team.value : Team.None;
            camera = _contexts.client.camera.Camera;
            playerCharacter = _contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            return playerCharacter != null;
        }

        /// <summary>
        /// Rejects the player's own character, ids already accepted, and entities without a view,
        /// marked dead or without a visibility member. It then projects the best pivot to the
        /// screen and adds the entity only if that point falls within an aim zone.
        /// </summary>
        private void TryAddVisibleTarget(ClientEntity entity,
            ClientEntity myCharacter,
            ServerEntity myActor,
            ICamera camera,
            Vector2 crosshairPosition)
        {
            CcgEntityId entityId = entity.entityIdentity.value;
            CcgEntityId myCharacterEntityId = myActor.spawnedCharacter.CharacterId;
            if (entityId == myCharacterEntityId)
            {
                return;
            }

            if (_processedTargets.Contains(entityId))
            {
                return;
            }

            if (!entity.hasView)
            {
                return;
            }

            if (entity.hasDead)
            {
                return;
            }

            if (!entity.hasVisibilityMember)
            {
                return;
            }

            (Vector3 pivotPosition, int aimPointIndex, float sqrDistance) =
                GetTargetVisibilityPivot(entity, myCharacter, camera, entityId, crosshairPosition);
            // WorldToScreenPoint gives a negative z for points behind the camera, and those points
            // are rejected.
            if (pivotPosition.z < 0f)
            {
                return;
            }

            // The Vector3 converts to a Vector2 here, dropping z. Points outside every zone are
            // not added.
            if (!TryGetAimZone(pivotPosition, out AimZone screenZone))
            {
                return;
            }

            var aimTargetEntity = new AimVisibleTarget(
                entityId,
                aimPointIndex,
                screenZone,
                sqrDistance);

            _processedTargets.Add(entityId);
            _visibleTargets.Add(aimTargetEntity);
        }

        /// <summary>
        /// Zones are tested in the order Red, Orange, Yellow, so a point inside several zones gets
        /// the first one that matches. The Yellow value returned alongside false is ignored by the
        /// caller.
        /// </summary>
        private bool TryGetAimZone(Vector2 screenPosition, out AimZone aimZone)
        {
            if (_screenZone.IsInZone(AimZone.Red, screenPosition))
            {
                aimZone = AimZone.Red;
                return true;
            }

            if (_screenZone.IsInZone(AimZone.Orange, screenPosition))
            {
                aimZone = AimZone.Orange;
                return true;
            }

            if (_screenZone.IsInZone(AimZone.Yellow, screenPosition))
            {
                aimZone = AimZone.Yellow;
                return true;
            }

            aimZone = AimZone.Yellow;
            return false;
        }

        /// <summary>
        /// Red and Orange map to Predictive. Every other zone, including Yellow, maps to Normal.
        /// </summary>
        private static AimZoneKind GetAimZoneKind(AimZone aimZone)
        {
            return aimZone switch
            {
                AimZone.Red => AimZoneKind.Predictive,
                AimZone.Orange => AimZoneKind.Predictive,
                _ => AimZoneKind.Normal
            };
        }

        /// <summary>
        /// Returns the screen position, pivot index and squared screen distance to the crosshair
        /// for the pivot chosen on this target. Without a visibility tracker on the player's
        /// character, or without a tracker entry for this target, the first pivot of the target's
        /// own view is used with index 0.
        /// </summary>
        private static (Vector3 pivotPosition, int aimPoint, float sqrDistance) GetTargetVisibilityPivot(
            ClientEntity entity,
            ClientEntity myCharacter,
            ICamera camera,
            CcgEntityId entityId,
            Vector2 crosshairPosition)
        {
            if (!myCharacter.hasVisibilityTracker)
            {
                // The view must have at least one pivot here.
                Visibility.VisibilityPivot pivot = entity.visibilityMember.view.Pivots[0];
                Vector3 position = camera.Camera.WorldToScreenPoint(pivot.pivot.position);
                float sqrDistance = (crosshairPosition - (Vector2) position).sqrMagnitude;
                return (position, 0, sqrDistance);
            }

            if (!myCharacter.visibilityTracker.visibleEntities.TryGetValue(entityId,
                    out Dictionary<int, Visibility.VisibilityPivot> visibilityMember))
            {
                Visibility.VisibilityPivot pivot = entity.visibilityMember.view.Pivots[0];
                Vector3 position = camera.Camera.WorldToScreenPoint(pivot.pivot.position);
                float sqrDistance = (crosshairPosition - (Vector2) position).sqrMagnitude;
                return (position, 0, sqrDistance);
            }

            // The pick starts out empty, so the first pivot examined is always taken. Example:
            // with pivots A (priority 2, distance 50) and B (priority 2, distance 20), B wins. A
            // pivot C with priority 3 would win whatever its distance.
            Visibility.VisibilityPivot pivotWithHighestPriority = null;
            Vector3 pivotScreenPosition = Vector3.zero;
            var selectedPivotIndex = -1;
            float selectedSqrDistance = float.MaxValue;
            foreach (KeyValuePair<int, Visibility.VisibilityPivot> pair in visibilityMember)
            {
                // A pivot with lower priority than the current pick is skipped. A higher-priority
                // pivot replaces the pick; among equal priority, the one nearest the crosshair wins.
                if (pivotWithHighestPriority != null && pivotWithHighestPriority.priority > pair.Value.priority)
                {
                    continue;
                }

                var pivotItemScreenPosition = camera.Camera.WorldToScreenPoint(pair.Value.pivot.position);
                float pivotSqrDistance = (crosshairPosition - (Vector2) pivotItemScreenPosition).sqrMagnitude;
                if (pivotWithHighestPriority == null || pair.Value.priority > pivotWithHighestPriority.priority ||
                    pivotSqrDistance < selectedSqrDistance)
                {
                    selectedSqrDistance = pivotSqrDistance;
                    pivotWithHighestPriority = pair.Value;
                    pivotScreenPosition = pivotItemScreenPosition;
                    selectedPivotIndex = pair.Key;
                }
            }

            return (pivotScreenPosition, selectedPivotIndex, selectedSqrDistance);
        }

        /// <summary>
        /// Orders targets by AimZone byte value, highest first, and then by squared crosshair
        /// distance, smallest first. Example: zone values 2 and 1 put the 2 first, and two targets
        /// in the same zone at distances 100 and 400 put the 100 first.
        /// </summary>
        private class VisibleTargetComparator : IComparer<AimVisibleTarget>
        {
            /// <summary>
            /// The comparer holds no state, so one shared instance is enough, and the private
            /// constructor prevents others from being created.
            /// </summary>
            public static readonly VisibleTargetComparator Instance = new VisibleTargetComparator();

            private VisibleTargetComparator()
            {
            }

            public int Compare(AimVisibleTarget x, AimVisibleTarget y)
            {
                var first = -((byte) x.AimZone).CompareTo((byte) y.AimZone);
                return first != 0 ? first : x.SqrDistance.CompareTo(y.SqrDistance);
            }
        }
    }
}
