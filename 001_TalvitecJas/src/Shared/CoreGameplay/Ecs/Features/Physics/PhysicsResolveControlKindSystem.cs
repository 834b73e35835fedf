/*
 * Marks each non-projectile physics entity that has an owner as either locally or remotely
 * controlled, and later systems read these flags to choose prediction or remote movement. Entities
 * whose server twin is missing get neither flag.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsResolveControlKindSystem : IExecuteSystem
  {
    private readonly Contexts _contexts;
    private readonly IGroup<ClientEntity> _controlledEntities;
    /// <summary>
    /// Per-Execute cache of whether an owner id is the local player; only the first entity seen for
    /// each owner queries the server entity.
    /// </summary>
    private readonly Dictionary<CcgActorId, bool> _isLocalPlayer = new Dictionary<CcgActorId, bool>();

    public PhysicsResolveControlKindSystem(Contexts contexts)
    {
      _contexts = contexts;
      _controlledEntities = contexts.client.GetGroup(
        ClientMatcher
          .AllOf(ClientMatcher.Physics, ClientMatcher.OwnerId)
          .NoneOf(ClientMatcher.Projectile));
    }

    public void Execute()
    {
      try
      {
        ServerContext serverContext = _contexts.server;
        CcgActorId localPlayerId = _contexts.client.localPlayer.Id;
        foreach (ClientEntity entity in _controlledEntities)
        {
          ServerEntity serverEntity = serverContext.GetEntityWithEntityIdentity(entity.entityIdentity.value);
          if (serverEntity == null)
          {
            entity.isLocalControl = false;
            entity.isRemoteControl = false;
            continue;
          }

          CcgActorId ownerId = entity.ownerId.Value;
          if (!_isLocalPlayer.TryGetValue(ownerId, out bool isLocalPlayer))
          {
            isLocalPlayer = serverEntity.OwnerIs(localPlayerId);
            _isLocalPlayer.Add(ownerId, isLocalPlayer);
          }

          entity.isLocalControl = isLocalPlayer;
          entity.isRemoteControl = !isLocalPlayer;
        }
      }
      finally
      {
        // Cleared in finally, even when an exception is thrown, so ownership is worked out again
        // on every pass and never goes stale.
        _isLocalPlayer.Clear();
      }
    }
  }
}
