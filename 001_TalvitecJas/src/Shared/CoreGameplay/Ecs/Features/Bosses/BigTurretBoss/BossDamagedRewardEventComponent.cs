/*
 * Empty marker component whose addition raises an event on the entity it is added to.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
  [Event(EventTarget.Self)]
  public class BossDamagedRewardEventComponent : IComponent
  {
  }
}
