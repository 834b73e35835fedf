/*
 * Empty marker component that raises an event on its own entity; also tagged NetEvent.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
  [Event(EventTarget.Self)]
  [NetEvent]
  public class ActivatedEvent : IComponent
  {
  }
}
