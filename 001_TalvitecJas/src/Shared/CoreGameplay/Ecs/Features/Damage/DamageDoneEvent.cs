/*
 * Self-targeted event component holding the victim's position as three separate floats.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
  [Event(EventTarget.Self)]
  public class DamageDoneEvent : IComponent
  {
    public float VictimX;
    public float VictimY;
    public float VictimZ;
  }
}
