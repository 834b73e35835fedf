/*
 * Tower rotation quaternion for client and server, with all behaviour inherited from
 * QuaternionRIComponentBase.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  [Server]
  public class TowerRotationComponent : QuaternionRIComponentBase<TowerRotationComponent>
  {
  }
}
