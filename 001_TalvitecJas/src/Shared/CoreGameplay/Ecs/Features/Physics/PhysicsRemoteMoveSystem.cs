/*
 * Moves entities controlled by remote players on the client each pass, preferring
 * server-interpolated data and falling back to a time-limited local prediction.
 * UpdateRemoteEntities walks every entity with RemoteControl, Physics and View.
 * MoveViaInterpolation settles every entity that lacks ClientExtrapolation and hands over to
 * ExtrapolateMove only when that component is present. Extrapolation adds gravity, acceleration
 * and a lateral speed cap to velocity, then moves through the physics view controller. Once
 * maxExtrapolationTime has passed since extrapolation started, the motion components are stripped
 * and this system stops moving the entity.
 */
using UnityEngine;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsRemoteMoveSystem : IExecuteSystem
  {
    private static readonly ILog Log = LogManager.CreateLog<PhysicsRemoteMoveSystem>();
    
    private readonly ITimeService _time;
    private readonly ClientInterpolationManager _interpolationManager;
    /// <summary>
    /// Gravity used when the entity has no Gravity component, stored as a downward vector; 9.8
    /// becomes (0, -9.8, 0).
    /// </summary>
    private readonly Vector3 _defaultGravity;
    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _remoteEntities;
    /// <summary>
    /// Longest time, in the units of ITimeService.TimeSinceStart, that an entity may be
    /// extrapolated after its ClientExtrapolation startTime.
    /// </summary>
    private readonly float _maxExtrapolationTime;

    public PhysicsRemoteMoveSystem(Contexts contexts, ITimeService time, ClientInterpolationManager interpolationManager,
      float defaultGravity, float maxExtrapolationTime)
    {
      _contexts = contexts;
      _time = time;
      _interpolationManager = interpolationManager;
      _defaultGravity = Vector3.down * defaultGravity;
      _maxExtrapolationTime = maxExtrapolationTime;
      _remoteEntities = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.RemoteControl, 
        ClientMatcher.Physics, ClientMatcher.View));
    }

    public void Execute()
    {
      UpdateRemoteEntities();
    }
    
    private void UpdateRemoteEntities()
    {
      ClientContext context = _contexts.client;
      float deltaTime = _time.TimeSinceLastFrameSeconds;
      float timeSinceStart = _time.TimeSinceStart;
      foreach (ClientEntity entity in _remoteEntities)
      {
        // Both movement paths push their results through the physics view controller, so an entity
        // whose view lacks it is logged and left untouched this pass.
        IPhysicsViewController view = entity.view.Controller as IPhysicsViewController;
        if (view == null)
        {
          Log.Warn($"Entity view is not a {typeof(IPhysicsViewController)} " +
              $"(entity_id={entity.entityIdentity.value})");
          continue;
        }

        // Returns true whenever the entity has no ClientExtrapolation, meaning interpolation alone
        // decides its position this pass.
        if (MoveViaInterpolation(context, entity, view))
        {
          continue;
        }

        // Views marked IPhysicsDisableExtrapolation are never predicted and keep their last
        // position while under extrapolation.
        if (view is IPhysicsDisableExtrapolation)
        {
          continue;
        }

        ClientExtrapolationComponent extrapolation = entity.clientExtrapolation;
        // Example: startTime 10, now 10.6 and limit 0.5 give 0.6 >= 0.5, so velocity, acceleration
        // and move behaviour are removed and the entity stops drifting.
        if (timeSinceStart - extrapolation.startTime >= _maxExtrapolationTime)
        {
          if (entity.hasVelocity) entity.RemoveVelocity();
          if (entity.hasAcceleration) entity.RemoveAcceleration();
          if (entity.hasPhysicsMoveBehaviour) entity.RemovePhysicsMoveBehaviour();
          continue;
        }

        ExtrapolateMove(entity, deltaTime);
      }
    }

    private bool MoveViaInterpolation(ClientContext client, ClientEntity entity, IPhysicsViewController view)
    {
      // Entities already under extrapolation skip interpolation so that the caller can predict
      // them.
      if (entity.hasClientExtrapolation)
      {
        return false;
      }
      
      // Without an identity there is no interpolation data to look up, so the view just shows the
      // entity's current components.
      if (!entity.hasEntityIdentity)
      {
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }
      
      CcgEntityId id = entity.entityIdentity.value;
      // Both the dynamic-environment link and the position need interpolation state; if either is
      // missing, the view is refreshed from the entity as it is.
      if (!_interpolationManager.TryGet(
            id, ClientComponentsLookup.DynamicEnvironmentLink, out var dynamicLinkState))
      {
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }
      if (!_interpolationManager.TryGet(
            id, ClientComponentsLookup.Position, out var positionState))
      {
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }

      Vector3 newPosition;
      // Attaching to a moving object: the start is a plain world position and the end is the link,
      // so the target is the object's current position plus the link offset. Example: start
      // (0,0,0), object at (10,0,0), offset (1,0,0) and Progress 0.25 give (2.75,0,0).
      if (dynamicLinkState.Start == null && positionState.Start != null)
      {
        DynamicEnvironmentLinkComponent comp = 
            (DynamicEnvironmentLinkComponent) dynamicLinkState.End;
        CcgEntityId dynamicId = comp.dynamicObjectId;
        ClientEntity dynamicEntity = client.GetEntityWithEntityIdentity(dynamicId);
        if (dynamicEntity == null)
        {
          view.UpdateViewWithDataFromEntity(false);
          return true;
        }
        
        var from = ((PositionComponent) positionState.Start).value;
        var to = dynamicEntity.position.value + comp.offset;
        newPosition = Vector3.Lerp(from, to, positionState.Progress);
        
        entity.ReplacePosition(newPosition);
        // Physics parts get their saved states back after the position changes and before the view
        // reads the entity.
        PhysicsUtils.RestoreRootInternalStates(entity);
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }

      // Detaching: the start is relative to the dynamic object and the end is a world position, so
      // the lerp runs from object position plus start offset to the final position.
      if (dynamicLinkState.Start != null && dynamicLinkState.End == null &&
          positionState.End != null)
      {
        DynamicEnvironmentLinkComponent comp = 
            (DynamicEnvironmentLinkComponent) dynamicLinkState.Start;
        CcgEntityId dynamicId = comp.dynamicObjectId;
        ClientEntity dynamicEntity = client.GetEntityWithEntityIdentity(dynamicId);
        if (dynamicEntity == null)
        {
          view.UpdateViewWithDataFromEntity(false);
          return true;
        }
        
        var from = dynamicEntity.position.value + comp.offset; 
        var to = ((PositionComponent) positionState.End).value;
        newPosition = Vector3.Lerp(from, to, positionState.Progress);

        entity.ReplacePosition(newPosition);
        PhysicsUtils.RestoreRootInternalStates(entity);
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }

      // Riding the object: both ends are offsets, evaluated against the object named by the start
      // link, so the entity follows the object while sliding between the two offsets.
      if (dynamicLinkState.Start != null && dynamicLinkState.End != null)
      {
        DynamicEnvironmentLinkComponent from = 
          (DynamicEnvironmentLinkComponent) dynamicLinkState.Start; 
        DynamicEnvironmentLinkComponent to = 
          (DynamicEnvironmentLinkComponent) dynamicLinkState.End;
        
        CcgEntityId dynamicId = from.dynamicObjectId;
        ClientEntity dynamicEntity = client.GetEntityWithEntityIdentity(dynamicId);
        if (dynamicEntity == null)
        {
          view.UpdateViewWithDataFromEntity(false);
          return true;
        }

        var fromPos = dynamicEntity.position.value + from.offset;
        var toPos = dynamicEntity.position.value + to.offset;
        newPosition = Vector3.Lerp(fromPos, toPos, positionState.Progress);
        
        entity.ReplacePosition(newPosition);
        PhysicsUtils.RestoreRootInternalStates(entity);
        view.UpdateViewWithDataFromEntity(false);
        return true;
      }

      // Any other combination, such as no link at either end, leaves the position unchanged and
      // only refreshes the view.
      view.UpdateViewWithDataFromEntity(false);
      return true;
    }
    
    private void ExtrapolateMove(ClientEntity entity, float deltaTime)
    {
      // Grounded entities have gravity's downward pull cancelled below; airborne ones keep
      // accumulating it.
      bool shouldFall = entity.hasGrounded;
      Vector3 velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
      Vector3 gravity = entity.hasGravity ? (Vector3.down * entity.gravity.Value) : _defaultGravity;
      velocity += gravity * deltaTime;
      // Example: at rest with dt 0.02 and gravity 9.8, y becomes -0.196; a grounded entity has
      // that zeroed, so it does not sink.
      if (shouldFall && velocity.y < -0.01f)
      {
        velocity = new Vector3(velocity.x, 0, velocity.z);
      }
        
      // Speed modifiers come from server-context entities that target this one, with no immunity
      // applied; see GetSpeedFactor.
      float speedFactor = PhysicsUtils.GetSpeedFactor(
          _contexts.server, 
          entity.entityIdentity.value, 
          PhysicsImmunityKind.None);
      
      if (entity.hasAcceleration)
      {
        velocity += entity.acceleration.Value * speedFactor * deltaTime;
      }
      
      // Only the lateral part is capped, scaled by the same speed factor, and the vertical speed
      // is added back unchanged, so falling is never limited.
      if (entity.hasMaxLateralSpeed)
      {
        Vector3 lateral = velocity.ToLateral();
        float maxSpeed = entity.maxLateralSpeed.Value * speedFactor;
        float sqrMaxSpeed = maxSpeed * maxSpeed;
        if (lateral.sqrMagnitude > sqrMaxSpeed)
        {
          velocity = Vector3.ClampMagnitude(lateral, maxSpeed) + new Vector3(0f, velocity.y, 0f);
        }
      }

      Vector3 newPosition;
      // Speeds up to 0.1 (0.01 squared) without acceleration count as stopped, so the entity
      // neither creeps nor calls into the view.
      if (velocity.sqrMagnitude <= 0.01 && !entity.hasAcceleration)
      {
        velocity = Vector3.zero;
        newPosition = entity.position.value;
      }
      else
      {
        newPosition = entity.position.value + velocity * deltaTime;

        // The group always includes View, so this path moves through MoveEntity and keeps the
        // position the controller returns, snapped to ground where MoveEntity applies it.
        if (entity.hasView)
        {
          newPosition = PhysicsUtils.MoveEntity(entity, newPosition);
        }
      }

      // Both results are written back so that the next pass continues from them.
      entity.ReplacePosition(newPosition);
      entity.ReplaceVelocity(velocity);
    }
  }
}
