/*
 * Pairs a tower Transform with the behaviour that rotates it.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  public class TowerComponent : IComponent
  {
    public Transform transform;
    public ITowerBehavior behavior;
  }
}
