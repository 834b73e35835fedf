/*
 * When a JoinResponse message arrives, overwrites the client's physics state for locally
 * controlled entities with the server's values. Each entity with a view, a move behaviour
 * collection and an identity takes position, velocity and tower rotation from its server
 * counterpart. Any of these that the server entity lacks keeps its client value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsRollbackAfterJoinSystem : NetworkMessageHandlerBase<ClientContext, ClientEntity, JoinResponse>
  {
    private static readonly ILog Log = LogManager.CreateLog<PhysicsRollbackAfterJoinSystem>();
    
    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _entities;
    
    public PhysicsRollbackAfterJoinSystem(Contexts contexts) : base(contexts)
    {
      _contexts = contexts;
      _entities = contexts.client.GetGroup(ClientMatcher.AllOf(
          ClientMatcher.LocalControl, 
          ClientMatcher.View, 
          ClientMatcher.PhysicsMoveBehaviourCollection, 
          ClientMatcher.EntityIdentity));
    }

    /// <summary>
    /// The message content is not read; its arrival alone triggers the rollback.
    /// </summary>
    protected override void Handle(JoinResponse message)
    {
      ServerContext serverContext = _contexts.server;
      foreach (ClientEntity entity in _entities)
      {
        ServerEntity serverEntity = serverContext.GetEntityWithEntityIdentity(entity.entityIdentity.value);
        // An entity with no server counterpart keeps its local state.
        if (serverEntity == null)
        {
          continue;
        }

        if (serverEntity.hasPosition)
        {
          entity.ReplacePosition(serverEntity.position.value);
        }

        if (serverEntity.hasVelocity)
        {
          entity.ReplaceVelocity(serverEntity.velocity.value);
        }
        
        if (serverEntity.hasTowerRotation)
        {
          entity.ReplaceTowerRotation(serverEntity.towerRotation.value);
        }

        // The guard avoids building the entity dump string when debug logging is off.
        if (Log.IsDebugEnabled())
        {
          Log.Debug($"Rollback entity physics: " +
                    serverContext.DumpSignificantEntity(serverEntity));
        }
      }
    }
  }
}
