/*
 * Empty marker component raising a Self-targeted event on its entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
  [Event(EventTarget.Self)]
  public class HealthRegenEventComponent : IComponent
  { 
  }
}
