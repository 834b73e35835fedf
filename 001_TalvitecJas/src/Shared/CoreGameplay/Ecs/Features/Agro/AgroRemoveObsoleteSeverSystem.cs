/*
 * Runs AgroUtils.RemoveObsoleteAgro on every entity that has an agro component, using one time
 * value for the whole pass.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroRemoveObsoleteSeverSystem : IExecuteSystem
  {
    private readonly Contexts _contexts;
    private readonly ITimeService _timeService;
    private readonly IGroup<ServerEntity> _agroEntitiesGroup;
    private readonly List<ServerEntity> _agroEntities;

    public AgroRemoveObsoleteSeverSystem(Contexts contexts, ITimeService timeService)
    {
      _contexts = contexts;
      _timeService = timeService;
      _agroEntitiesGroup = contexts.server.GetGroup(ServerMatcher.Agro);
      _agroEntities = new List<ServerEntity>();
    }

    public void Execute()
    {
      try
      {
        // The group is copied into a reused list first, because removing agro can change the
        // group's membership while it is being iterated.
        foreach (var entity in _agroEntitiesGroup)
        {
          _agroEntities.Add(entity);
        }

        var time = _timeService.TimeSinceStart;

        foreach (var entity in _agroEntities)
        {
          AgroUtils.RemoveObsoleteAgro(entity, _contexts, time);
        }
      }
      finally
      {
        // Clearing in finally leaves the shared list empty for the next Execute, even if a removal
        // throws.
        _agroEntities.Clear();
      }
    }
  }
}
