/*
 * Client-only tag component with no data; only its presence matters.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  public class SyncPhysicsComponent : IComponent
  {
  }
}
