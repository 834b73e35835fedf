/*
 * Client-only component holding the handle of a scheduled hit scan.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  public class ScheduledHitScanComponent : IComponent
  {
    public HitScanHandle handle;
  }
}
