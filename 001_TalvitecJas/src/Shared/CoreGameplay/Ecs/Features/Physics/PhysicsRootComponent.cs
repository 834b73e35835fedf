/*
 * Growable list of physics parts: count tracks the used slots of children, Add doubles the
 * capacity when full (10 becomes 20), and Reset must run first because it allocates the initial
 * array.
 */
using System;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Client]
  public class PhysicsRootComponent : IComponent
  {
    private const int InitialCount = 10;
    
    public PhysicsPartHolder[] children;
    public int count;

    public void Add(IPhysicsPart part)
    {
      if (children.Length == count)
      {
        Array.Resize(ref children, count << 1);
      }
      
      children[count].physicsPart = part;
      count++;
    }

    public void Reset()
    {
      if (children == null)
      {
        children = new PhysicsPartHolder[InitialCount];
      }
      count = 0;
    }
  }
}
