/*
 * Self-targeted event component with a connection id, a player name and a Replace flag.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
  [Event(EventTarget.Self)]
  public class PlayerJoinedEventComponent : IComponent
  {
    public int ConnectionId;
    public string PlayerName;
    public bool Replace;
  }
}
