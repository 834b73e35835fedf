/*
 * Counts down auto-deactivation timers on server entities every frame. When a timer runs out, it
 * queues an internal deactivation with reason Auto instead of deactivating directly. An entity
 * that is already inactive only loses its timer.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using System.Collections.Generic;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Shared.Logging;
    using Talvitec.Jas.Shared.Utils;
    using Entitas;
    using UnityEngine;

    public class ServerAutoDeactivationAbilitySystem : IExecuteSystem
	{
		private static readonly ILog Log = LogManager.CreateLog<ServerAutoDeactivationAbilitySystem>();
		
		private readonly Contexts _contexts;
		private readonly IGroup<ServerEntity> _deactivationTargets;
		private readonly ITimeService                     _timeService;
		private readonly List<ServerEntity> _iterationBuff;

        public ServerAutoDeactivationAbilitySystem(Contexts contexts, ITimeService timeService)
		{
			_contexts = contexts;
			_timeService = timeService;
			_iterationBuff = new List<ServerEntity>();
			_deactivationTargets = contexts.server.GetGroup(ServerMatcher.AutoDeactivate);
		}

		public void Execute()
		{
			
			// Leaves early without reading frame time when no entity has a timer.
			if (_deactivationTargets.count == 0)
			{
				return;
			}

			var dt = _timeService.TimeSinceLastFrameSeconds;
			foreach (var entity in _deactivationTargets.IterateOver(_iterationBuff))
			{
				if (entity != null && !entity.isActive)
				{
					entity.RemoveAutoDeactivate();
					continue;
				}
				
				var autoDeactivate = entity.autoDeactivate;
				// Example: 0.1 s left with a 0.25 s frame gives -0.15 and a request. The timer
				// stays expired until Deactivate removes it. Repeated calls in the meantime return
				// false because a request is already pending.
				autoDeactivate.timeTillDeactivation -= dt;

				if (autoDeactivate.timeTillDeactivation > 0)
				{
					continue;
				}

				if (Log.IsDebugEnabled())
				{
					Log.Debug($"Ability auto deactivation requested (game_id={_contexts.server.game.id.Value}," +
					          $"ability_id={entity.entityIdentity.value}," +
					          $"ability_owner_id={entity.ownerId.Value}," +
					          $"ability_parent_entity_id={entity.parent.Value})");
				}
				
				entity.RequestInternalDeactivation(DeactivationReason.Auto);
			}
		}
    }
}
