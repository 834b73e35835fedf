/*
 * Self-targeted event component carrying one Message value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc
{
  [Event(EventTarget.Self)]
  public class RpcComponent : IComponent
  {
    public Message Message;
  }
}
