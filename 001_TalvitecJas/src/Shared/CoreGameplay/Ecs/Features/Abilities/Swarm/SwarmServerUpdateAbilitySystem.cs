/*
 * Runs a swarm ability's activation window on the server. Each swarm with server state first waits
 * out its activation delay and may skip one frame for the shoot delay flag. It then compares each
 * waiting weapon's current shot count with its stacked shot number and adds cooldown for every
 * weapon whose count has changed. It closes the window after a fixed timeout.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;

// ReSharper disable ConditionIsAlwaysTrueOrFalse
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
	public class SwarmServerUpdateAbilitySystem : IExecuteSystem
	{
		/// <summary>
		/// Extra time after the activation delay before the window closes; with a delay of 1, the
		/// state is dropped once active time reaches 3.
		/// </summary>
		private const float ActivationPhaseTimeout = 2f;
		
		private static readonly ILog Log = LogManager.CreateLog<SwarmServerUpdateAbilitySystem>();
		
		private readonly Contexts _contexts;
		private readonly IGroup<ServerEntity> _activeSwarmAbilities;
		private readonly ITimeService _timeService;
		private readonly List<ServerEntity> _activeSwarmAbilitiesIterator = new List<ServerEntity>();
		private readonly List<CcgEntityId> _activatedWeapon = new List<CcgEntityId>();

		public SwarmServerUpdateAbilitySystem(Contexts contexts, ITimeService timeService)
		{
			_contexts = contexts;
			_timeService = timeService;

			_activeSwarmAbilities = contexts.server.GetGroup(ServerMatcher.SwarmServerState);
		}

		public void Execute()
		{
			var partTime = _timeService.TimeSinceStart;
			var serverContext = _contexts.server;
			
			// Removing SwarmServerState takes the entity out of the group, so the loop goes
			// through IterateOver with a reusable list.
			foreach (var swarm in _activeSwarmAbilities.IterateOver(_activeSwarmAbilitiesIterator))
			{
				var swarmAbility = swarm.swarmAbility;
				var swarmServerState = swarm.swarmServerState;
				var activeTime = partTime - swarmServerState.startTime;
				
				var isSilentDelay = activeTime < swarmAbility.activationDelay.value;
				if (isSilentDelay)
				{
					continue;
				}

				if (swarm.isSwarmShootDelay)
				{
					// The flag costs exactly one frame: it is cleared here, and the swarm is
					// processed on the next Execute.
					swarm.isSwarmShootDelay = false;
					continue;
				}
				
				_activatedWeapon.Clear();
				foreach (var (weaponId, stackedShotsNum) in swarmServerState.waitWeaponShooting)
				{
					var weapon = serverContext.GetEntityWithEntityIdentity(weaponId);
					if (weapon == null)
					{
						Log.Error($"Swarm weapon not found (swarm_id={swarm.entityIdentity.value}," +
						          $"weapon_id={weaponId.Value})");
						// A missing weapon is logged and stays in the waiting list.
						continue;
					}
					
					var shotsCount = weapon.hasShotsCount ? weapon.shotsCount.value : 0;
					var hitHasBeenMade = shotsCount != stackedShotsNum;
					if (hitHasBeenMade)
					{
						_activatedWeapon.Add(weaponId);
					}
				}

				if (_activatedWeapon.Count > 0)
				{
					var cooldownIncrement = swarmAbility.cooldownPerTarget.value;
					// Fired weapons are removed only after the scan, so the waiting collection is
					// not changed while it is being enumerated. For example, with no current
					// cooldown, an active time of 1.5, cooldownPerTarget 1 and two fired weapons,
					// the result is −1.5 + 1 + 1 = 0.5.
					var currentCooldown = swarm.hasSimpleCooldown ? swarm.simpleCooldown.currentTime : -activeTime;
					
					foreach (var weaponId in _activatedWeapon)
					{
						swarmServerState.waitWeaponShooting.Remove(weaponId);
						currentCooldown += cooldownIncrement;
					}

					swarm.ReplaceSimpleCooldown(currentCooldown, currentCooldown);
				}

				var isActivationFinished = activeTime >= swarmAbility.activationDelay.value + ActivationPhaseTimeout;
				
				// поиск новых целей происходит постоянно и независимо от процесса выстрела,
				// в конце первого периода активации не должно быть целей, для этого сбрасываем их сейчас
				if (isActivationFinished)
				{
					swarm.RemoveSwarmServerState();

					swarm.isSwarmAbilityBlocked = false;
				}
			}
		}
	}
}
