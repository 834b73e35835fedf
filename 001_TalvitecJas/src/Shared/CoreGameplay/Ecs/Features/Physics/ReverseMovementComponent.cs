/*
 * Client-only angle threshold that IsReverse uses to detect reverse movement.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  public class ReverseMovementComponent : IComponent
  {
    public float bodyReverseAngle;
  }
}
