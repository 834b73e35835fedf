/*
 * Runs every client entity that carries a projectile-shooting process, so that a flying parent
 * projectile can fire child projectiles. For each process it finds the parent projectile, attaches
 * a visibility tracker once when aiming depends on visible targets, and evaluates the configured
 * trigger. When the trigger fires, it picks a spawn resolver and calls ShootingCommons.Shoot.
 * Trigger evaluation also refreshes the aim components, so the resolver choice and Shoot see
 * targets from the same frame. After a shot, an optional limit can destroy the parent, and a
 * process whose parent has gone destroys itself.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  public class ProjectileShootingSystem : IExecuteSystem
  {
    private readonly Contexts _contexts;
    private readonly JasGameConfig _gameConfig;
    private readonly ProjectileIdFactory _projectileIdFactory;
    private readonly EffectIdFactory _effectIdFactory;
    private readonly IRandomService _randomService;
    /// <summary>
    /// Each entity in this group is one shooting process, linked to its parent projectile by
    /// parentProjectileId.
    /// </summary>
    private readonly IGroup<ClientEntity> _shootingProjectiles;
    /// <summary>
    /// Cache of restrictions keyed by the radius truncated to int, shared by all processes this
    /// system handles. For example, radii 12.2 and 12.7 both map to key 12 and reuse whichever
    /// restriction was created first.
    /// </summary>
    private readonly Dictionary<int, VisibilityTrackerRestrictionByRadius> _visibilityRestrictionByRadius;

    /// <summary>
    /// Reusable buffer handed to IterateOver each frame, so no new list is allocated per pass.
    /// </summary>
    private readonly List<ClientEntity> _shootingProjectilesIter = new();

    public ProjectileShootingSystem (
      Contexts contexts,
      JasGameConfig gameConfig,
      ProjectileIdFactory projectileIdFactory,
      EffectIdFactory effectIdFactory,
      IRandomService randomService
    )
    {
      _contexts = contexts;
      _gameConfig = gameConfig;
      _projectileIdFactory = projectileIdFactory;
      _effectIdFactory = effectIdFactory;
      _randomService = randomService;
      _shootingProjectiles = contexts.client.GetGroup(ClientMatcher.ProjectileShooting);
      _visibilityRestrictionByRadius = new Dictionary<int, VisibilityTrackerRestrictionByRadius>();
    }

    /// <summary>
    /// Delta and frame number are read once, so every process in this pass uses the same time
    /// values.
    /// </summary>
    public void Execute ()
    {
      var systemTime = _contexts.client.systemTime;
      float deltaTime = systemTime.Delta;
      uint clientFrame = systemTime.Frame;

      foreach ( ClientEntity entity in _shootingProjectiles.IterateOver(_shootingProjectilesIter) )
      {
        ProcessShootingProjectile(_contexts, _gameConfig, entity, deltaTime, clientFrame);
      }
    }

    /// <summary>
    /// Order matters here. The tracker must exist before trigger evaluation reads visible entities.
    /// The resolver is chosen after the trigger because the trigger refreshes the aim components
    /// that the choice depends on.
    /// </summary>
    private void ProcessShootingProjectile (
      Contexts contexts,
      JasGameConfig gameConfig,
      ClientEntity projectileShootingProcess,
      float deltaTime,
      uint clientFrame
    )
    {
      var projectileShootingComponent = projectileShootingProcess.projectileShooting;
      var weaponBalance = projectileShootingProcess.weaponBalance;

      ClientEntity parentProjectile =
        contexts.client.GetEntityWithProjectile(projectileShootingComponent.parentProjectileId);

      // With no parent projectile there is nothing to fire from, so the process entity is removed
      // at once.
      if ( parentProjectile == null )
      {
        projectileShootingProcess.DestroyImmediately();
        return;
      }

      AttachVisibilityTracker(parentProjectile, projectileShootingProcess, projectileShootingComponent);
      var isShotTriggered = IsShotTriggered(
        contexts,
        parentProjectile,
        projectileShootingProcess,
        projectileShootingComponent,
        deltaTime
      );

      // isShoot is cleared on every frame without a shot, so it stays true only for the frame in
      // which a shot happens.
      if ( !isShotTriggered )
      {
        projectileShootingProcess.isShoot = false;
        return;
      }

      // Aimed processes use the weapon resolver. Without any aim target, the shot falls back to
      // the directions configured on the projectile.
      if ( projectileShootingProcess.hasAimTarget || projectileShootingProcess.hasAimMultipleTargets )
      {
        projectileShootingProcess.ReplaceProjectileSpawnResolver(WeaponProjectileSpawnResolver.Instance);
      }
      else
      {
        projectileShootingProcess.ReplaceProjectileSpawnResolver(ProjectileConfiguredDirectionsSpawnResolver.Instance);
      }

      projectileShootingProcess.isShoot = true;
      ShootingCommons.Shoot(
        contexts,
        gameConfig,
        projectileShootingProcess,
        _projectileIdFactory,
        _effectIdFactory,
        _randomService,
        weaponBalance,
        deltaTime,
        clientFrame,
        Maybe<uint>.Some(parentProjectile.shootFrame.value)
      );

      // Runs after Shoot, so the projectile count it checks includes the shot just fired.
      ApplyShootingLimits(projectileShootingProcess, projectileShootingComponent, parentProjectile);
    }

    /// <summary>
    /// Destroys the parent once enough projectiles have been fired. It does nothing when no limit
    /// is selected or the process has no projectilesCount. Example: with destroyAfter.shotsCount 3,
    /// the parent is destroyed when projectilesCount reaches 3. On a later frame the process no
    /// longer finds its parent and destroys itself.
    /// </summary>
    private static void ApplyShootingLimits (
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent,
      ClientEntity parentProjectile
    )
    {
      if ( projectileShootingComponent.shootingLimit.selected == ProjectileShootingLimitSettings.NoneKey ||
           !projectileShootingProcess.hasProjectilesCount )
      {
        return;
      }

      var targetCount = projectileShootingComponent.shootingLimit.destroyAfter.shotsCount;
      if ( projectileShootingProcess.projectilesCount.Value >= targetCount )
      {
        parentProjectile.DestroyImmediately();
      }
    }

    /// <summary>
    /// Binds a visibility tracker to the parent projectile's view. This happens only for
    /// NearestVisible or MultipleVisible aiming, and only when the parent has a view. The method is
    /// called every frame but does its work once, because an existing tracker returns early.
    /// </summary>
    private void AttachVisibilityTracker (
      ClientEntity projectile,
      ClientEntity projectileShooting,
      ProjectileShootingComponent projectileShootingSettings
    )
    {
      if ( projectileShooting.hasVisibilityTracker )
      {
        return;
      }

      if ( projectileShootingSettings.aimSettings.selected != ProjectileAimSettings.NearestVisible &&
           projectileShootingSettings.aimSettings.selected != ProjectileAimSettings.MultipleVisible )
      {
        return;
      }

      if ( !projectile.hasView )
      {
        return;
      }

      // CreateComponent can return a pooled instance, so an existing visible-entities map is
      // cleared instead of always allocating a new one.
      var tracker = ( VisibilityTrackerComponent )projectileShooting.CreateComponent(
        ClientComponentsLookup.VisibilityTracker,
        typeof ( VisibilityTrackerComponent )
      );

      tracker.view = projectile.view.Controller as IVisibilityTrackerView;
      if ( tracker.visibleEntities == null )
      {
        tracker.visibleEntities = new Dictionary<CcgEntityId, Dictionary<int, VisibilityPivot>>();
      }
      else
      {
        tracker.visibleEntities.Clear();
      }

      projectileShooting.AddComponent(ClientComponentsLookup.VisibilityTracker, tracker);

      float radius = projectileShootingSettings.aimSettings.selected == ProjectileAimSettings.NearestVisible
        ? projectileShootingSettings.aimSettings.nearestVisible.radius
        : projectileShootingSettings.aimSettings.multipleVisible.radius;

      bool enableTeamVisibleTracking =
        projectileShootingSettings.aimSettings.selected == ProjectileAimSettings.NearestVisible
          ? projectileShootingSettings.aimSettings.nearestVisible.enableTeamVisibleTracking
          : projectileShootingSettings.aimSettings.multipleVisible.enableTeamVisibleTracking;

      if ( !_visibilityRestrictionByRadius.TryGetValue(( int ) radius, out var radiusRestriction) )
      {
        radiusRestriction = new VisibilityTrackerRestrictionByRadius(radius);
        _visibilityRestrictionByRadius.Add(( int ) radius, radiusRestriction);
      }

      projectileShooting.AddVisibilityTrackerRestriction(radiusRestriction);
      // The setting enables team tracking, so the entity flag stores its negation.
      projectileShooting.isVisibilityDisableTeamTracking = !enableTeamVisibleTracking;
    }

    /// <summary>
    /// Burst processes skip every trigger check and do not resolve aim, so they keep whatever aim
    /// components they already have. For other processes, a parent without a view never triggers;
    /// otherwise the configured trigger key is evaluated.
    /// </summary>
    private static bool IsShotTriggered (
      Contexts contexts,
      ClientEntity projectile,
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent,
      float deltaTime
    )
    {
      if ( projectileShootingProcess.hasWeaponBurstSize )
      {
        // On burst attack have no trigger check
        return true;
      }

      var parentProjectileId = projectileShootingProcess.projectileShooting.parentProjectileId;
      var parentProjectile = contexts.client.GetEntityWithProjectile(parentProjectileId);

      if ( !parentProjectile.hasView )
      {
        return false;
      }

      return IsShotTriggered(
        contexts,
        projectile,
        projectileShootingProcess,
        projectileShootingComponent,
        projectileShootingComponent.trigger.selected,
        deltaTime
      );
    }

    /// <summary>
    /// Evaluates one trigger key. Always, HaveTarget and a fired OnDestroy refresh the aim targets,
    /// and an unknown key returns false.
    /// </summary>
    private static bool IsShotTriggered (
      Contexts contexts,
      ClientEntity projectile,
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent,
      int triggerKey,
      float deltaTime
    )
    {
      switch ( triggerKey )
      {
        case ProjectileShootingTriggerSettings.AlwaysKey:
          ResolveAimTargets(contexts, projectileShootingProcess, projectileShootingComponent);
          return true;

        case ProjectileShootingTriggerSettings.OnDestroyKey:
          return ResolveOnDestroyTrigger(
            contexts,
            projectile,
            projectileShootingProcess,
            projectileShootingComponent,
            deltaTime
          );

        case ProjectileShootingTriggerSettings.HaveTargetKey:
          ResolveAimTargets(contexts, projectileShootingProcess, projectileShootingComponent);
          // Fires only if aim resolution left a single or a multiple target. With aim mode None
          // nothing is reset, so the result depends on aim components left from earlier frames.
          return projectileShootingProcess.hasAimTarget || projectileShootingProcess.hasAimMultipleTargets;

        case ProjectileShootingTriggerSettings.DelayKey:
          // Waits on the parent's lifetime, then evaluates the nested trigger, which may itself be
          // another Delay. Example: with delaySeconds 1.5, a lifetime of 1.0 gives false, and at
          // 1.6 the nested trigger decides.
          if ( projectile.lifeTime.value < projectileShootingComponent.trigger.delay.delaySeconds )
          {
            return false;
          }

          return IsShotTriggered(
            contexts,
            projectile,
            projectileShootingProcess,
            projectileShootingComponent,
            projectileShootingComponent.trigger.delay.trigger.selected,
            deltaTime
          );
      }

      return false;
    }

    /// <summary>
    /// Fires when the parent has a Destroy component whose delay is at most this frame's delta, for
    /// example delay 0.01 with delta 0.016. Aim targets are resolved only in that case.
    /// </summary>
    private static bool ResolveOnDestroyTrigger (
      Contexts contexts,
      ClientEntity projectile,
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent,
      float deltaTime
    )
    {
      if ( projectile.hasDestroy && projectile.destroy.delay <= deltaTime )
      {
        ResolveAimTargets(contexts, projectileShootingProcess, projectileShootingComponent);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Every mode except None first clears the previous aim components, so targets from an earlier
    /// frame do not carry into this shot; None leaves them untouched. The visible-target modes read
    /// the server context, and character aim reads the client context.
    /// </summary>
    private static void ResolveAimTargets (
      Contexts contexts,
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent
    )
    {
      switch ( projectileShootingComponent.aimSettings.selected )
      {
        case ProjectileAimSettings.None:
          break;

        case ProjectileAimSettings.NearestVisible:
          ResetAim(projectileShootingProcess);
          ResolveNearestVisibleTarget(contexts.server, projectileShootingProcess);
          break;

        case ProjectileAimSettings.MultipleVisible:
          ResetAim(projectileShootingProcess);
          ResolveMultipleVisibleTargets(contexts.server, projectileShootingProcess);
          break;

        case ProjectileAimSettings.CharacterTarget:
          ResetAim(projectileShootingProcess);
          ResolveCharacterAim(contexts.client, projectileShootingProcess, projectileShootingComponent);
          break;
      }
    }

    /// <summary>
    /// Finds the closest visible zone pivot of any enemy entity. It stores that pivot's position as
    /// AimPoint and its entity and zone as AimTarget. Squared distances from the tracker pivot keep
    /// the same ordering without needing square roots.
    /// </summary>
    private static void ResolveNearestVisibleTarget (
      ServerContext server,
      ClientEntity projectileShootingProcess
    )
    {
      var visibilityTracker = projectileShootingProcess.visibilityTracker;
      if ( visibilityTracker.visibleEntities.Count == 0 )
      {
        return;
      }

      var trackerPivot = visibilityTracker.view.Pivot.position;
      float minDistance = float.MaxValue;
      CcgActorId ownerActorId = projectileShootingProcess.ownerId.Value;
      ServerEntity ownerEntity = server.GetEntityWithActor(ownerActorId);
      // An owner without a team falls back to Team.None, so target actors whose team is also None
      // are skipped as allies.
      Team ownerTeam = ownerEntity.hasTeam ? ownerEntity.team.value : Team.None;

      foreach ( var (entityId, pivots) in visibilityTracker.visibleEntities )
      {
        var targetEntity = server.GetEntityWithEntityIdentity(entityId);
        // Entities the server cannot find, or that have no owner, cannot be sorted into friend or
        // enemy and are ignored.
        if ( targetEntity == null || !targetEntity.hasOwnerId )
        {
          continue;
        }

        var targetActorId = targetEntity.ownerId.Value;
        if ( ownerActorId == targetActorId )
        {
          continue;
        }

        var targetActor = server.GetEntityWithActor(targetActorId);
        if ( targetActor.hasTeam && targetActor.team.value == ownerTeam )
        {
          continue;
        }

        foreach ( var (zoneKey, pivot) in pivots )
        {
          var currentPosition = pivot.pivot.position;
          float distance = (trackerPivot - currentPosition).sqrMagnitude;

          // Only a strictly closer pivot replaces the current best, so on a tie the first pivot
          // seen is kept. The aim components are rewritten at each improvement and end up holding
          // the minimum.
          if ( distance >= minDistance )
          {
            continue;
          }

          minDistance = distance;
          projectileShootingProcess.ReplaceAimPoint(currentPosition);
          projectileShootingProcess.ReplaceAimTarget(entityId, AimZoneKind.Predictive, ( byte ) zoneKey);
        }
      }
    }

    /// <summary>
    /// Adds every zone pivot of every enemy visible entity as a separate aim entry, using the same
    /// owner and team filtering as the nearest search. Example: two enemies with three and two
    /// visible zones give five entries and WeaponMultipleTargets 5.
    /// </summary>
    private static void ResolveMultipleVisibleTargets (
      ServerContext server,
      ClientEntity projectileShootingProcess
    )
    {
      var visibilityTracker = projectileShootingProcess.visibilityTracker;
      if ( visibilityTracker.visibleEntities.Count == 0 )
      {
        return;
      }

      CcgActorId ownerActorId = projectileShootingProcess.ownerId.Value;
      ServerEntity ownerEntity = server.GetEntityWithActor(ownerActorId);
      Team ownerTeam = ownerEntity.hasTeam ? ownerEntity.team.value : Team.None;

      int aimsCount = 0;
      foreach ( var (entityId, pivots) in visibilityTracker.visibleEntities )
      {
        var targetEntity = server.GetEntityWithEntityIdentity(entityId);
        if ( targetEntity == null || !targetEntity.hasOwnerId )
        {
          continue;
        }

        var targetActorId = targetEntity.ownerId.Value;
        if ( ownerActorId == targetActorId )
        {
          continue;
        }

        var targetActor = server.GetEntityWithActor(targetActorId);
        if ( targetActor.hasTeam && targetActor.team.value == ownerTeam )
        {
          continue;
        }

        foreach ( var (zoneKey, _) in pivots )
        {
          AimMultipleTargetsComponent aimMultipleTargets;
          if ( !projectileShootingProcess.hasAimMultipleTargets )
          {
            // The component is fetched or added on the first entry only. Because it may be a
            // reused instance, its list is created if null and cleared before use.
            aimMultipleTargets = projectileShootingProcess.GetOrAdd<AimMultipleTargetsComponent>();
            aimMultipleTargets.entries ??= new List<AimMultipleTargetEntry>();
            aimMultipleTargets.entries.Clear();
          }
          else
          {
            aimMultipleTargets = projectileShootingProcess.aimMultipleTargets;
          }

          aimsCount += 1;
          aimMultipleTargets.entries.Add(new AimMultipleTargetEntry(
            entityId,
            AimZoneKind.Predictive,
            ( byte ) zoneKey
          ));
        }
      }

      // WeaponMultipleTargets is added only when there are entries. ResetAim has already removed
      // any earlier one, so this add never meets an existing component.
      if ( aimsCount > 0 )
      {
        projectileShootingProcess.AddWeaponMultipleTargets(aimsCount);
      }
    }

    /// <summary>
    /// Copies the owning character's current aim target onto the process. A missing, dead or
    /// non-aiming owner leaves the process with no aim target.
    /// </summary>
    private static void ResolveCharacterAim (
      ClientContext client,
      ClientEntity projectileShootingProcess,
      ProjectileShootingComponent projectileShootingComponent
    )
    {
      var owner = client.GetEntityWithEntityIdentity(projectileShootingComponent.parentCharacterId);
      if ( owner == null || owner.hasDead || !owner.hasAimTarget )
      {
        return;
      }

      owner.aimTarget.CopyTo(projectileShootingProcess.GetOrAdd<AimTargetComponent>());
    }

    private static void ResetAim (ClientEntity projectileShootingProcess)
    {
      if ( projectileShootingProcess.hasAimTarget )
      {
        projectileShootingProcess.RemoveAimTarget();
      }

      if ( projectileShootingProcess.hasAimMultipleTargets )
      {
        projectileShootingProcess.RemoveAimMultipleTargets();
      }

      if ( projectileShootingProcess.hasWeaponMultipleTargets )
      {
        projectileShootingProcess.RemoveWeaponMultipleTargets();
      }

      if ( projectileShootingProcess.hasAimPoint )
      {
        projectileShootingProcess.RemoveAimPoint();
      }
    }
  }
}
