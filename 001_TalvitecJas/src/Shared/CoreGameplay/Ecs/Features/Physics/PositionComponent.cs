/*
 * Entity position for client and server; Interpolate writes a componentwise linear blend of two
 * PositionComponents into value.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  [Server]
  [Meta]
  public class PositionComponent : Vector3RIComponentBase<PositionComponent>
  {
    public override void Interpolate(IComponent start, IComponent end, float progress)
    {
      Vector3 from = ((PositionComponent) start).value;
      Vector3 to = ((PositionComponent) end).value;
      // Progress is not clamped. Example: (0,0,0) to (10,2,0) at 0.5 gives (5,1,0).
      value = new Vector3(
        from.x + (to.x - from.x) * progress,
        from.y + (to.y - from.y) * progress,
        from.z + (to.z - from.z) * progress);
    }
  }
}
