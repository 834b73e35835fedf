/*
 * Scores the contest zone on the server. Every Execute during Contest it recounts living,
 * team-assigned entities in the zone and writes those counts into the score component, so the
 * counts stay current. At most once per timeBetweenScoreChanges it moves a single signed lead. The
 * lead is stored split across the two teams: the leader gets up to maxScore and the other team
 * gets 0.
 */
using Entitas;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
	public class ContestZoneCounterSystem
			: IExecuteSystem
	{
		private readonly ITimeService _timeService;
		
		private readonly Contexts _contexts;
		
		private readonly Dictionary<Team, int> _playerCounts = new Dictionary<Team, int>();
		
		private ContestZoneSettingsComponent Settings => _contexts.meta.contestZoneSettings;

		/// <summary>
		/// Starts at 0, so the first score change waits until TimeSinceStart reaches
		/// timeBetweenScoreChanges. It is never reset between rounds, so a later round may score on
		/// its first frame.
		/// </summary>
		private float _lastTickTime = 0;


		public ContestZoneCounterSystem(Contexts contexts, ITimeService timeService)
		{
			_contexts = contexts;
			_timeService = timeService;
			ResetPlayerCount();
		}

		public void Execute()
		{
			if (!_contexts.server.hasContestZoneState)
			{
				return;
			}

			if (_contexts.server.contestZoneState.State != ContestZoneStateComponent.ZoneState.Contest)
			{
				return;
			}

			var zoneEntity = _contexts.server.contestZoneStateEntity;
			UpdatePlayerCounts(zoneEntity);

			var settings = Settings.Data;
			if (_timeService.TimeSinceStart < _lastTickTime + settings.timeBetweenScoreChanges)
			{
				return;
			}

			_lastTickTime = _timeService.TimeSinceStart;
			UpdateScore(zoneEntity, settings);
		}

		private void UpdateScore(ServerEntity zoneEntity, ContestZoneSettings settings)
		{
			ContestZoneScoreComponent scoreComponent = zoneEntity.contestZoneScore;
			// Positive when Team A has more members in the zone; the resulting pointDiff is added
			// to the A-minus-B lead.
			int difference = _playerCounts[Team.A] - _playerCounts[Team.B];
			
			var pointDiff = settings.GetScoreChangeForTeamDifference(difference);
			
			Dictionary<Team, int> score = scoreComponent.score;
			score.TryAdd(Team.A, 0);
			score.TryAdd(Team.B, 0);
			// Example: A=0, B=3 gives a lead of -3; a pointDiff of 5 makes it 2, so A=2 and B=0.
			// With maxScore 10, a lead of 12 is stored as A=10, so the lead never exceeds the cap.
			int oldDiff = score[Team.A] - score[Team.B];
			oldDiff += pointDiff;
			if (oldDiff >= 0)
			{
				score[Team.A] = UnityEngine.Mathf.Min(oldDiff, (int)settings.maxScore);
				score[Team.B] = 0;
			}
			else
			{
				score[Team.A] = 0;
				score[Team.B] = UnityEngine.Mathf.Min(-oldDiff, (int)settings.maxScore);
			}
		}

		private void ResetPlayerCount()
		{
			foreach (Team team in Team.PlayerTeamList)
			{
				_playerCounts[team] = 0;
			}
		}

		private void UpdatePlayerCounts(ServerEntity zoneEntity)
		{
			// Counts are rebuilt from zero each frame, so members who leave or die drop out at
			// once.
			ResetPlayerCount();

			if (zoneEntity.hasZonePopulated)
			{
				foreach (CcgEntityId entityId in zoneEntity.zonePopulated.population)
				{
					var entity = _contexts.server.GetEntityWithEntityIdentity(entityId);
					// Missing entities, dead entities and entities without a team are not counted.
					if (entity != null && !entity.hasDead && entity.hasTeam)
					{
						_playerCounts[entity.team.value]++;
					}
				}
			}

			var scoreComponent = zoneEntity.contestZoneScore;
			foreach (var item in _playerCounts)
			{
				scoreComponent.playerCount[item.Key] = item.Value;
			}
		}
	}
}
