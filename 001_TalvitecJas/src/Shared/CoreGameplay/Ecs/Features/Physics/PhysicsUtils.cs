/*
 * Stateless helpers that turn speed settings, speed modifiers and lifecycle limits into motion and
 * apply that motion through an entity's physics view. PhysicsRemoteMoveSystem, for example, scales
 * acceleration by GetSpeedFactor, moves through MoveEntity and restores physics part states after
 * interpolated moves. The save and restore helpers work as a pair over the same physics root
 * holders.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public static class PhysicsUtils
  {
    private const float NotModifiedSpeed = 1f;

    public static float GetAcceleration(SpeedSettings speedSettings, float currentSpeed)
    {
      return GetAcceleration(speedSettings.accelerationCurve, speedSettings.maxAcceleration, 
        speedSettings.maxSpeed, currentSpeed);
    }

    public static float GetAcceleration(AnimationCurve accelerationCurve, float maxAcceleration, 
      float maxSpeed, float currentSpeed)
    {
      if (accelerationCurve == null)
      {
        return 0f;
      }

      // Current speed is normalised to 0..1 of maxSpeed before the curve is sampled. Example:
      // speed 5, maxSpeed 10, curve(0.5) = 0.8 and maxAcceleration 20 give 16; speeds above the
      // maximum sample the curve at 1.
      float speed01 = currentSpeed / maxSpeed;
      if (speed01 < 0f)
      {
        speed01 = 0f;
      } 
      else if (speed01 > 1f)
      {
        speed01 = 1f;
      }

      return accelerationCurve.Evaluate(speed01) * maxAcceleration;
    }

    public static Vector3 RestrictMoveWithDistanceLifecycle(ClientEntity entity, Vector3 from, Vector3 to)
    {
      if (!entity.hasDistanceLifecycle)
      {
        return to;
      }

      var lifecycle = entity.distanceLifecycle;
      // The remaining budget never goes negative, so an exhausted lifecycle pins the entity at
      // from.
      float leftover = Mathf.Max(0, lifecycle.MaxValue - lifecycle.TrackedValue);
      Vector3 delta = to - from;
      float deltaMagnitude = delta.magnitude;
      // Example: MaxValue 100, TrackedValue 95 and an 8-unit move give a move cut to 5 along the
      // same direction, and TrackedValue becomes 100. The component is changed in place, not
      // replaced.
      if (deltaMagnitude >= leftover)
      {
        to = from + delta.normalized * leftover;
        deltaMagnitude = leftover;
      }
      lifecycle.TrackedValue += deltaMagnitude;
      
      return to;
    }

    public static Vector3 GetNearHit(this RaycastHit[] hits, int hitCount, Vector3 point)
    {
      // With no hits the input point itself is returned; distances are compared squared to skip
      // square roots.
      Vector3 result = point;
      float minDist = float.MaxValue;
      for (int i = 0; i < hitCount; ++i)
      {
        var hit = hits[i];
        float sqrDist = (point - hit.point).sqrMagnitude;
        if (sqrDist < minDist)
        {
          minDist = sqrDist;
          result = hit.point;
        }
      }

      return result;
    }

    public static SpeedSettings ChooseSpeedSettings(Vector2 input, 
        Vector3 forward, Vector3 direction,
        SpeedSettings forwardSpeedSettings,
        SpeedSettings backwardSpeedSettings,
        SpeedSettings sideSpeedSettings)
    {
      // Interpolated settings between forward/backward and side speed settings
      
      Vector3 forwardLateral = new Vector3(forward.x, 0f, forward.z);
      Vector3 directionLateral = new Vector3(direction.x, 0f, direction.z);
      
      // The angle is folded into 0..90 so that moving straight back counts like moving straight
      // forward; 0 means along the facing and 90 fully sideways.
      float angleBetween = Vector3.Angle(forwardLateral, directionLateral);
      if (angleBetween > 90f)
      {
        angleBetween = 180f - angleBetween;  
      }

      float lerpT = angleBetween / 90f;
      // An input.y of exactly 0 picks the forward settings.
      SpeedSettings frontSpeedSettings = input.y >= 0  
          ? forwardSpeedSettings 
          : backwardSpeedSettings;

      float maxAcceleration = Mathf.Lerp(frontSpeedSettings.maxAcceleration, 
          sideSpeedSettings.maxAcceleration, lerpT);
      float maxSpeed = Mathf.Lerp(frontSpeedSettings.maxSpeed, 
          sideSpeedSettings.maxSpeed, lerpT);
      
      // The numbers blend smoothly, but the curve is taken whole from the nearer set. Example:
      // 135° folds to 45°, giving t 0.5, so the side curve is used with values halfway between the
      // two sets.
      return new SpeedSettings(
          lerpT < 0.5 ? frontSpeedSettings.accelerationCurve : sideSpeedSettings.accelerationCurve,
          maxAcceleration,
          maxSpeed
      );
    } 
    
    public static bool IsPositionInCylinderZone(this Vector3 position, 
        Vector3 zoneCenter, float zoneHeight, float zoneSqrRadius)
    {
      // Example: height 4 accepts positions up to 2 units above or below the centre; the caller
      // must pass the radius already squared.
      float deltaHeight = zoneHeight / 2f;
      if (Math.Abs(zoneCenter.y - position.y) > deltaHeight)
      {
        return false;
      }

      float sqrDistance = (position - zoneCenter).ToLateral().sqrMagnitude;
      // Check smaller by square to prevent Sqrt
      return sqrDistance <= zoneSqrRadius;
    }

    public static float GetSpeedFactor(ServerContext context, 
        CcgEntityId entityId, PhysicsImmunityKind immunity)
    {
      // Speed immunity bypasses every modifier.
      int immunityFlag = (int) immunity;
      if ((immunityFlag & (int) PhysicsImmunityKind.Speed) == (int) PhysicsImmunityKind.Speed)
      {
        return NotModifiedSpeed;
      }
      
      var gameEntities = context.GetEntitiesWithPhysicsMoveSpeedFactorTarget(entityId);
      if (gameEntities.Count == 0)
      {
        return NotModifiedSpeed;
      }
      
      // Both bounds start at 1, so the result is the strongest slowdown times the strongest
      // speed-up. Example: factors 0.5, 0.8 and 1.5 give 0.5 * 1.5 = 0.75, and slowdowns alone
      // give only the smallest, not their product.
      float minFactor = NotModifiedSpeed;
      float maxFactor = NotModifiedSpeed;
      foreach (var gameEntity in gameEntities)
      {
        float speedFactor = gameEntity.physicsMoveSpeedFactor.speedFactor;
        minFactor = Mathf.Min(minFactor, speedFactor);
        maxFactor = Mathf.Max(maxFactor, speedFactor);
      }

      // Do not replace this multiplication by division, because of lag 
      // interpolation requirement, need keep one method for getting this value
      return minFactor * maxFactor;
    }

    public static Vector3 MoveEntity(ClientEntity entity, Vector3 newPosition)
    {
      IPhysicsViewController physicsViewController =
          (IPhysicsViewController) entity.view.Controller;
      // Without ground snapping, the position returned by the controller is handed back and the
      // caller must store it.
      if (!entity.hasGrounded
         || !entity.IsSnapToGround()
         || !entity.hasGroundChecker)
      {
        return physicsViewController.MoveTo(newPosition);
      }

      // Snapping path: the entity position is updated after each MoveTo so that it matches the
      // controller; if ground lies within stickDistance below, a second MoveTo aims stickDistance
      // lower and its result becomes the position.
      newPosition = physicsViewController.MoveTo(newPosition);
      entity.ReplacePosition(newPosition);
      if (entity.groundChecker.behaviour.IsOnGround(
              newPosition,
              entity.grounded.stickDistance,
              out _,
              out _, 
              out _,
              out _))
      {
        newPosition = 
          new Vector3(
            newPosition.x,
            newPosition.y - entity.grounded.stickDistance,
            newPosition.z);

        newPosition = physicsViewController.MoveTo(newPosition);
        entity.ReplacePosition(newPosition);
        return newPosition;
      }

      return newPosition;
    }

    public static void SaveRootInternalStates(this ClientEntity entity)
    {
      if (!entity.hasPhysicsRoot)
      {
        return;
      }

      var root = entity.physicsRoot;
      for (var i = 0; i < root.count; ++i)
      {
        // Taking the holder by ref lets Store write the state into the array slot itself; only the
        // first count slots are live.
        ref PhysicsPartHolder holder = ref root.children[i];
        holder.physicsPart.Store(entity, ref holder.physicsPartState);
      }
    }
    
    public static void RestoreRootInternalStates(this ClientEntity entity)
    {
      if (!entity.hasPhysicsRoot)
      {
        return;
      }
      
      var root = entity.physicsRoot;
      for (var i = 0; i < root.count; ++i)
      {
        ref PhysicsPartHolder holder = ref root.children[i];
        // Each part gets back the state last saved into its holder by SaveRootInternalStates.
        holder.physicsPart.Restore(entity, holder.physicsPartState);
      }
    }
    
    public static bool IsSnapToGround(this ClientEntity entity)
    {
      // Snapping is the default: it is off only when the current behaviour kind is found in the
      // collection and that behaviour does not snap.
      if (!entity.hasPhysicsMoveBehaviour || !entity.hasPhysicsMoveBehaviourCollection)
      {
        return true;
      }

      var collection = entity.physicsMoveBehaviourCollection.behaviours;
      if (collection == null)
      {
        return true;
      }
      
      PhysicsMoveBehaviourKind kind = entity.physicsMoveBehaviour.behaviourKind;
      if (collection.TryGetValue(kind, out var moveBehaviour))
      {
        return moveBehaviour.SnapToGround;
      }

      return true;
    }
  }
}
