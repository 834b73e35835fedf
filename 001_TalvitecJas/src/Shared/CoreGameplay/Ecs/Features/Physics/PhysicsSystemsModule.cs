/*
 * Registers the client physics systems in the order they run on each pass. External forces are
 * cleared first, and control kind is resolved before any system that filters or branches on
 * LocalControl or RemoteControl. Gameplay force systems are inserted through
 * EmbedPhysicsExternalForces before the force-driven move, the remote root restore and the local
 * and remote move systems. Tower orientation and camera distance ordering come last, after every
 * move system.
 */
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public static class PhysicsSystemsModule
  {
    /// <summary>
    /// Gravity magnitude passed to both move systems, which apply it downward.
    /// </summary>
    private const float DefaultGravity = 9.8f;
    
    public static void Init(ClientExecutionPipeline pipeline, 
      ClientGameBuilder gameBuilder, Contexts contexts, ITimeService timeService,
      IGameConnectionQualityService connectionQuality, ClientInterpolationManager interpolationManager,
      float maxExtrapolationTime)
    {
      pipeline.Add(new PhysicsResetExternalForcesSystem(contexts));
      pipeline.Add(new PhysicsResolveControlKindSystem(contexts));
      pipeline.Add(new PhysicsRollbackAfterJoinSystem(contexts));
      pipeline.Add(new PhysicsMoveDynamicEnvironmentSystem(contexts));
      pipeline.Add(new PhysicsCheckGroundSystem(contexts, timeService));
      pipeline.Add(new ProjectileDynamicSpeedSystem(contexts));
      gameBuilder.EmbedPhysicsExternalForces(pipeline);
      pipeline.Add(new PhysicsMoveWithExternalForcesSystem(contexts, timeService));
      pipeline.Add(new PhysicsRemoteRestoreRootForUnderExternalForcesSystem(contexts));
      pipeline.Add(new PhysicsMoveSystem(contexts, timeService, connectionQuality, DefaultGravity));
      pipeline.Add(new PhysicsRemoteMoveSystem(contexts, timeService, interpolationManager, 
          DefaultGravity, maxExtrapolationTime));
      pipeline.Add(new PhysicsUpdateTowerOrientationSystem(contexts, timeService));
      pipeline.Add(new CharacterOrderedDistanceToCameraSystem(contexts, timeService));
    }
  }
}
