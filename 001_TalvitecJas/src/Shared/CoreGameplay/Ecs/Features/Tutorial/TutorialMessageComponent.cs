/*
 * Event component, also tagged Client, carrying one TutorialMessageType value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
  [Event(EventTarget.Self), Client]
  public class TutorialMessageComponent : IComponent
  {
    public Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageType Message;
  }
}
