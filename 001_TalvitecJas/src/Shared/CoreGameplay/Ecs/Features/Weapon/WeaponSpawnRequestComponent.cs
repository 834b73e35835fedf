/*
 * Empty request component raising a Self-targeted event, also tagged NetEvent.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
  [Event(EventTarget.Self)]
  [NetEvent]
  public class WeaponSpawnRequestComponent : IComponent
  {
  }
}
