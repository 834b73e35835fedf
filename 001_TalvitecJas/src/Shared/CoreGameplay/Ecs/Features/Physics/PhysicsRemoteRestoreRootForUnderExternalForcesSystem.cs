/*
 * For every remotely controlled entity under external forces, puts each physics part back to its
 * stored state once per pass. In the pipeline it runs after PhysicsMoveWithExternalForcesSystem
 * and before the ordinary move systems.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsRemoteRestoreRootForUnderExternalForcesSystem : IExecuteSystem
  {
    private readonly IGroup<ClientEntity> _entities;

    public PhysicsRemoteRestoreRootForUnderExternalForcesSystem(Contexts contexts)
    {
      _entities = contexts.client.GetGroup(ClientMatcher.AllOf(
          ClientMatcher.RemoteControl, ClientMatcher.PhysicsUnderExternalForces));
    }

    public void Execute()
    {
      if (_entities.count == 0)
      {
        return;
      }

      foreach (var entity in _entities)
      {
        entity.RestoreRootInternalStates();
      }
    }
  }
}
