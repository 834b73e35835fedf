/*
 * Clears external forces at the start of each pipeline pass: every entity holding
 * PhysicsExternalForces loses that component and its PhysicsUnderExternalForces flag.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsResetExternalForcesSystem : IExecuteSystem
  {
    private readonly IGroup<ClientEntity> _entitiesWithExternalForces;
    private readonly List<ClientEntity> _entitiesWithExternalForcesIter;

    public PhysicsResetExternalForcesSystem(Contexts contexts)
    {
      _entitiesWithExternalForces = contexts.client.GetGroup(ClientMatcher.PhysicsExternalForces);
      _entitiesWithExternalForcesIter = new List<ClientEntity>();
    }

    public void Execute()
    {
      if (_entitiesWithExternalForces.count == 0)
      {
        return;
      }

      // Removing the component takes the entity out of the group, so the loop goes through
      // IterateOver with a reusable list instead of the group while it changes.
      foreach (ClientEntity entity in _entitiesWithExternalForces.IterateOver(_entitiesWithExternalForcesIter, true))
      {
        entity.RemovePhysicsExternalForces();
        entity.isPhysicsUnderExternalForces = false;
      }
    }
  }
}
