/*
 * Replicated per-team contest data shared by client and server: a score and a count of members in
 * the zone. On the wire, each team in PlayerTeamList is written in list order as a score int
 * followed by a count int; ReadFrom reads the same sequence. CopyTo gives the destination its own
 * dictionaries, and EqualsTo compares contents entry by entry. The winner queries assume at most
 * one team has a positive score, which the counter system maintains.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
	[Client]
	[Server]
	public class ContestZoneScoreComponent :
		IReplicationComponent
	{
		public Dictionary<Team, int> score = new Dictionary<Team, int>();
		public Dictionary<Team, int> playerCount = new Dictionary<Team, int>();

		public void ReadFrom(IDataReader reader)
		{
			foreach (Team team in Team.PlayerTeamList)
			{
				score[team] = reader.ReadInt();
				playerCount[team] = reader.ReadInt();
			}
		}

		/// <summary>
		/// Teams missing from either dictionary are written as 0, so the record always has a fixed
		/// length; teams outside PlayerTeamList are never sent.
		/// </summary>
		public void WriteTo(IDataWriter writer)
		{
			foreach (Team team in Team.PlayerTeamList)
			{
				writer.WriteInt(score.GetValueOrDefault(team, 0));
				writer.WriteInt(playerCount.GetValueOrDefault(team, 0));
			}
		}

		public void CopyTo(IReplicationComponent component)
		{
			ContestZoneScoreComponent destination = (ContestZoneScoreComponent)component;
			// New dictionaries are needed because the server systems mutate score and playerCount
			// in place.
			destination.score = new Dictionary<Team, int>(score);
			destination.playerCount = new Dictionary<Team, int>(playerCount);
		}

		/// <summary>
		/// Each dictionary pair must have the same keys and values to be equal.
		/// </summary>
		public bool EqualsTo(IReplicationComponent component)
		{
			ContestZoneScoreComponent comp = (ContestZoneScoreComponent)component;
			if (score == null && comp.score == null)
			{
				return true;
			}

			if (score == null 
				|| comp.score == null
				|| score.Count != comp.score.Count)
			{
				return false;
			}

			foreach (var item in score)
			{
				if (!comp.score.ContainsKey(item.Key))
				{
					return false;
				}

				if (comp.score[item.Key] != item.Value)
				{
					return false;
				}
			}
			
			if (playerCount == null && comp.playerCount == null)
			{
				return true;
			}

			if (playerCount == null 
				|| comp.playerCount == null
				|| playerCount.Count != comp.playerCount.Count)
			{
				return false;
			}

			foreach (var item in playerCount)
			{
				if (!comp.playerCount.ContainsKey(item.Key))
				{
					return false;
				}

				if (comp.playerCount[item.Key] != item.Value)
				{
					return false;
				}
			}

			return true;
		}
		
		public void ResetScore()
		{
			// Replaces both dictionaries with a zero entry for every player team, so the indexers
			// in the queries below find their keys.
			score = Team.PlayerTeamList.ToDictionary(it => it, _ => 0);
			playerCount = Team.PlayerTeamList.ToDictionary(it => it, _ => 0);
		}

		public enum MatchResult
		{
			Win, Draw, Lose
		}

		/// <summary>
		/// A positive own score wins before the enemy's score is checked. Example: A=0 and B=4
		/// gives Lose for A; both 0 gives Draw.
		/// </summary>
		public MatchResult GetMatchResultForTeam(Team team)
		{
			int teamScore = score[team];
			int enemyScore = score[TeamUtils.GetEnemyTeam(team)];
			if (teamScore > 0)
			{
				return MatchResult.Win;
			}
			
			if (enemyScore > 0)
			{
				return MatchResult.Lose;
			}

			return MatchResult.Draw;
		}
		
		/// <summary>
		/// Team A is checked first; Team.None means neither team has a positive score.
		/// </summary>
		public Team GetWinningTeam()
		{
			if (score[Team.A] > 0)
			{
				return Team.A;
			}

			if (score[Team.B] > 0)
			{
				return Team.B;
			}
			
			return Team.None;
		}
	}
}
