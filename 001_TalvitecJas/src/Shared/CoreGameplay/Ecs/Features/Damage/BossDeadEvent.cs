/*
 * Two Self-targeted event components: an empty boss-defeated marker and a kill record holding the
 * killer model, victim hash and victim position.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
  [Event(EventTarget.Self)]
  public class BossDefeatedEventComponent : IComponent
  {
  }

  [Event(EventTarget.Self)]
  public class KillEventComponent : IComponent
  {
    public BeamerResourceModel KillerBeamerResourceModel;
    public string VictimModelHash;
    public float VictimX;
    public float VictimY;
    public float VictimZ;
  }
}
