/*
 * Empty enter and exit game-state components tagged for both Client and Server, each raising a
 * Self-targeted event.
 */
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
  [Client, Server]
  [Event(EventTarget.Self)]
  public class EnterGameStateComponent : IEnterGameStateComponent
  {
  }

  [Client, Server]
  [Event(EventTarget.Self)]
  public class ExitGameStateComponent : IExitGameStateComponent
  {
  }
}
