/*
 * Each pass, syncs tower rotation for physics entities that have a tower. A locally controlled
 * tower is driven by its behaviour and the resulting transform rotation is stored in
 * TowerRotation. A remote tower applies the stored TowerRotation to its behaviour, and entities
 * with neither control flag are skipped.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsUpdateTowerOrientationSystem : IExecuteSystem
  {
    private readonly Contexts _contexts;
    private readonly ITimeService _timeService;
    private readonly IGroup<ClientEntity> _entitiesWithTower;

    public PhysicsUpdateTowerOrientationSystem(Contexts contexts, ITimeService timeService)
    {
      _contexts = contexts;
      _timeService = timeService;
      _entitiesWithTower = contexts.client.GetGroup(ClientMatcher
        .AllOf(
          ClientMatcher.Physics,
          ClientMatcher.Tower));
    }

    public void Execute()
    {
      float deltaTime = _timeService.TimeSinceLastFrameSeconds;
      foreach (ClientEntity entity in _entitiesWithTower)
      {
        TowerComponent towerComponent = entity.tower;
        if (entity.isLocalControl)
        {
          towerComponent.behavior.Execute(_contexts, entity, deltaTime);
          // Writing the component every pass keeps TowerRotation current with the transform, so it
          // can be shared with the server.
          entity.ReplaceTowerRotation(towerComponent.transform.rotation);
        }
        else if (entity.isRemoteControl && entity.hasTowerRotation)
        {
          towerComponent.behavior.SetRotation(entity.towerRotation.value);
        }
      }
    }
  }
}
