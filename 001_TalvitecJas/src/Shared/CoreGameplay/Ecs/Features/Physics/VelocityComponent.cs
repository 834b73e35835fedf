/*
 * Velocity vector for client and server; all behaviour comes from Vector3RIComponentBase.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  [Server]
  public class VelocityComponent : Vector3RIComponentBase<VelocityComponent>
  {
  }
}
