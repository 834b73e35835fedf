/*
 * Builds a local, in-process game session. Create puts the local player into a matched-player
 * list, optionally pads it with bots, and wraps a Room whose systems callback creates the chosen
 * game mode; the result is an InProcConnection to that room. Bot generation measures character,
 * perk and weapon levels across the listed players' drop teams and rolls bot teams within those
 * ranges. When no configured bot team fits the player's faction level and battle count, it uses a
 * random predefined team unchanged. GetMap and GetGameMode pick randomly among configured maps
 * whose conditions include the player's values, falling back to all candidates when none match,
 * unless a cheat override is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Network;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.GameModes;
using Talvitec.Jas.Meta.Model.Maps;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;
using Random = System.Random;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation
{
	public static class SimulationConnection
	{
		public static IClientToServerConnection Create(
			GameId gameId,
			IPlayerManagerHighLevel playerManager,
			JasPlayerManager lowLevelPlayerManager,
			string gameMap,
			bool generateBots,
			bool sendGameResultToServer)
		{
			var timeService = new TimeService();

			// The same message map goes to the server-side network service and to the in-process
			// connection, so both ends resolve messages identically.
			var messageMap = CcgMessageMapResolver.CollectFrom(
				AssemblyLocator.GetAssembly(),
				_ => false);
			var networkService = new SrvNetworkService(messageMap);

			var playerState = playerManager.PlayerState;
			var playerId = playerState.Id;
			var gameConfig = playerState.Config;
			var random = new Random();
			var matchedPlayers = new List<MatchedPlayer>();
			// The local player is always on team "a"; bots are then split between "a" and "b".
			var matchedPlayerData = new MatchedPlayerData(new Bundle())
			{
				PlayerName = playerState.Name,
				PlayerTeam = "a"
			};

			var battlesCount = playerState.BattlesCount;
			// Faction level defaults to 1 and is read from account progression only for a
			// drop-team room; it affects only which predefined bot teams qualify.
			var playerFactionLevel = 1;
			if (GameRoomInfo.DropTeam.IsDropTeam)
			{
				matchedPlayerData.DropTeam = GameRoomInfo.DropTeam.Instance;
				playerFactionLevel = playerState.AccountProgression.Factions[GameRoomInfo.DropTeam.Faction].Level;
			}
			else
			{
				// Without a drop team instance, only the normalized reference name is recorded for
				// the local player.
				var normalizedDropTeamName = DropTeamName.NormalizeDropTeamName(GameRoomInfo.DropTeam.Reference);
				matchedPlayerData.DropTeamName = Maybe.Some(normalizedDropTeamName);
			}

			// Added before bot generation so the local player's drop team is included when level
			// ranges are measured.
			matchedPlayers.Add(new MatchedPlayer(new PlayerId(playerId.Value), matchedPlayerData));

			if (generateBots)
			{
				GenerateBots(random, gameConfig, playerFactionLevel, battlesCount, matchedPlayers);
			}

			var gameMode = GameRoomInfo.GameMode;
			var room = new Room(
				gameId: gameId,
				gameMode: gameMode,
				gameMap: gameMap,
				timeService: timeService,
				ttl: TimeSpan.FromHours(24),
				systems: (aRoom, contexts) =>
				{
					// Team deathmatch uses the configured TDM duration when present; every other
					// mode gets a fixed 10 minutes.
					var defaultTime = TimeSpan.FromMinutes(10);
					var gameTimeDuration = gameMode == GameMode.TeamDeathMatch
						? gameConfig.Value.TdmDuration().GetOrElse(defaultTime)
						: defaultTime;

					var factory = new GameModesFactory();

					// Room limits come from GameRoomInfo, with defaults of 6 minimum players, 10
					// maximum and a 30 second wait.
					var gameServerSettings = new GameServerSettings(
						allowCheats: true,
						minPlayersInRoom: GameRoomInfo.MinPlayersCount.GetOrElse(6),
						maxPlayersInRoom: GameRoomInfo.MaxPlayersCount.GetOrElse(10),
						waitPlayersTime: GameRoomInfo.WaitPlayersTime.GetOrElse(TimeSpan.FromSeconds(30)),
						gameDuration: gameTimeDuration,
						startGameAutomatically: true);

					IGameServerClient gameServerClient;
					// Both client variants wrap the low-level player manager; the flag decides
					// which one receives the game result.
					if (sendGameResultToServer)
					{
						gameServerClient = new PassTroughGameServerClient(lowLevelPlayerManager);
					}
					else
					{
						gameServerClient = new FakeGameServerClient(lowLevelPlayerManager);
					}

					// The array is taken when this callback runs, so it contains the local player
					// plus any bots added above.
					return factory.CreateGameMode(
						room: aRoom,
						gameConfig: gameConfig.Value,
						matchedPlayers: matchedPlayers.ToArray(),
						gameMode: gameMode,
						contexts: contexts,
						timeService: timeService,
						networkService: networkService,
						gameServerClient: gameServerClient,
						settings: gameServerSettings);
				},
				prolongOnClientActivity: true,
				maxPlayersInRoom: GameRoomInfo.MaxPlayersCount.GetOrElse(10),
				openToJoinTimeSeconds: 30
			);

			// The room and the connection identify the local player by the same id string.
			return new InProcConnection(gameId, new PlayerId(playerId.Value), room, messageMap);
		}

		private static void GenerateBots(
			Random random,
			Versioned<JasGameConfig> gameConfig,
			int playerFactionLevel,
			int playerBattlesCount,
			List<MatchedPlayer> matchedPlayers)
		{
			// Ranges cover every drop team member of every player already in the list, and bot
			// levels are later rolled inside them.
			GetMatchedPlayersConditions(
				matchedPlayers,
				out var charactersLevels,
				out var perksCounts,
				out var weaponsLevels);

			var predefinedDropTeams = gameConfig.Value.BotsDropTeams.PredefinedDropTeams;

			// Point intervals, e.g. faction level 3 becomes [3,3], so a predefined team qualifies
			// only if its conditions include that exact value.
			var groupLevels = new Interval<int>(playerFactionLevel, playerFactionLevel);
			var battlesCount = new Interval<int>(playerBattlesCount, playerBattlesCount);

			// Nine bots with i from 1 to 9: even i go to "a" (4 bots) and odd i go to "b" (5
			// bots), which with the local player on "a" gives 5 against 5.
			for (var i = 1; i < 10; i++)
			{
				var teamName = i % 2 == 0 ? "a" : "b";

				if (TryCreateBot(
					teamName,
					random,
					gameConfig.Value,
					groupLevels,
					battlesCount,
					charactersLevels,
					perksCounts,
					weaponsLevels).TryGet(out var matchedPlayerData))
				{
					matchedPlayers.Add(new MatchedPlayer(new PlayerId(Guid.NewGuid().ToString()), matchedPlayerData));
				}
				else
				{
					// Fallback bot: any predefined team, taken unchanged without level rerolls,
					// chosen with Unity's random rather than the passed Random.
					var predefinedDropTeam = predefinedDropTeams[UnityEngine.Random.Range(0, predefinedDropTeams.Count)];
					var simpleBotPlayerData = new MatchedPlayerData(new Bundle())
					{
						PlayerName = $"Bot #{i}",
						PlayerTeam = teamName,
						DropTeamName = Maybe.Some(predefinedDropTeam.Name),
						DropTeam = predefinedDropTeam.DropTeam,
						IsBot = true
					};
					matchedPlayers.Add(new MatchedPlayer(new PlayerId(Guid.NewGuid().ToString()), simpleBotPlayerData));
				}
			}
		}

		public static string GetMap(JasGameConfig gameConfig, int factionLevel, int battlesCount)
		{
			// A non-blank cheat map overrides config-based selection.
			if (!string.IsNullOrWhiteSpace(MatchMakingServiceCheat.Map))
			{
				return MatchMakingServiceCheat.Map;
			}

			// With point intervals, a map qualifies when both its faction and battle conditions
			// include the given values.
			var groupLevels = new Interval<int>(factionLevel, factionLevel);
			var battlesCountInterval = new Interval<int>(battlesCount, battlesCount);

			var availableMaps = new List<Map>();
			foreach (var map in gameConfig.Maps)
			{
				if (map.FactionCondition.Intersects(groupLevels) && map.BattlesCondition.Intersects(battlesCountInterval))
				{
					availableMaps.Add(map);
				}
			}

			// If nothing qualifies, every configured map becomes a candidate, so out-of-range
			// players still get a map.
			if (availableMaps.Count == 0)
			{
				availableMaps.AddRange(gameConfig.Maps);
			}

			var rnd = new Random();
			// Next() is non-negative, so the index is Next() % count; for example, 3 candidates
			// and a roll of 7 give index 1.
			return availableMaps[Math.Abs(rnd.Next()) % availableMaps.Count].Name;
		}

		public static GameMode GetGameMode(JasGameConfig gameConfig, string gameMap, int factionLevel, int battlesCount)
		{
			if (!string.IsNullOrWhiteSpace(MatchMakingServiceCheat.GameMode))
			{
				return GameMode.Parse(MatchMakingServiceCheat.GameMode);
			}

			var groupLevels = new Interval<int>(factionLevel, factionLevel);
			var battlesCountInterval = new Interval<int>(battlesCount, battlesCount);

			// Candidates are config entries whose name matches gameMap case-insensitively and
			// whose conditions pass; more than one entry may match.
			var modes = new List<Map>();

			foreach (var map in gameConfig.Maps)
			{
				if (map.Name.EqualsIgnoreCase(gameMap)
				    && map.FactionCondition.Intersects(groupLevels)
				    && map.BattlesCondition.Intersects(battlesCountInterval))
				{
					modes.Add(map);
				}
			}

			// The fallback keeps the name match but drops the faction and battle conditions.
			if (modes.Count == 0)
			{
				modes.AddRange(gameConfig.Maps.Where(m => m.Name.EqualsIgnoreCase(gameMap)));
			}

			var rnd = new Random();
			var selectedMap = modes[Math.Abs(rnd.Next()) % modes.Count];
			// The mode comes from the chosen map entry's own random pick, using the same Random
			// instance.
			return selectedMap.GetRandomGameMode(rnd);
		}


		private static void GetMatchedPlayersConditions(
			List<MatchedPlayer> players,
			out Interval<int> charactersLevels,
			out Interval<int> perksCounts,
			out Interval<int> weaponLevels)
		{
			// Starting from inverted extremes lets the first value seen set both the minimum and
			// the maximum.
			var minCharacterLevel = int.MaxValue;
			var maxCharacterLevel = int.MinValue;

			var minWeaponLevel = int.MaxValue;
			var maxWeaponLevel = int.MinValue;

			var minPerksCounts = int.MaxValue;
			var maxPerksCounts = int.MinValue;

			foreach (var player in players)
			{
				if (player == null)
				{
					continue;
				}

				foreach (var (_, member) in player.MatchedPlayerData.DropTeam.Members)
				{
					var level = MatchedPlayerDropTeamProgressAccessor.GetProgressLevel(member.Character);
					minCharacterLevel = Math.Min(minCharacterLevel, level);
					maxCharacterLevel = Math.Max(maxCharacterLevel, level);

					// A character's perk count is the sum of its perk branch levels; for example,
					// branches at 2 and 3 count as 5.
					var perksLevels = MatchedPlayerDropTeamProgressAccessor.GetProgressPerksLevels(member.Character)
						.Select(branch => branch.Value)
						.Aggregate(0, (sum, value) => sum + value);

					minPerksCounts = Math.Min(minPerksCounts, perksLevels);
					maxPerksCounts = Math.Max(maxPerksCounts, perksLevels);

					foreach (var (_, weapon) in member.Weapons)
					{
						var weaponLevelItem = MatchedPlayerDropTeamProgressAccessor.GetProgressLevel(weapon);
						minWeaponLevel = Math.Min(minWeaponLevel, weaponLevelItem);
						maxWeaponLevel = Math.Max(maxWeaponLevel, weaponLevelItem);
					}
				}
			}

			// Bounds that are still inverted mean no members or weapons were seen, so characters
			// and weapons default to level 1 and perks to 0.
			if (minCharacterLevel > maxCharacterLevel)
			{
				minCharacterLevel = 1;
				maxCharacterLevel = 1;
			}

			if (minWeaponLevel > maxWeaponLevel)
			{
				minWeaponLevel = 1;
				maxWeaponLevel = 1;
			}

			if (minPerksCounts > maxPerksCounts)
			{
				minPerksCounts = 0;
				maxPerksCounts = 0;
			}

			charactersLevels = new Interval<int>(minCharacterLevel, maxCharacterLevel);
			perksCounts = new Interval<int>(minPerksCounts, maxPerksCounts);
			weaponLevels = new Interval<int>(minWeaponLevel, maxWeaponLevel);
		}

		private static Maybe<MatchedPlayerData> TryCreateBot(
			string teamName,
			Random random,
			JasGameConfig gameConfig,
			Interval<int> factionLevelsCondition,
			Interval<int> battlesCountCondition,
			Interval<int> characterLevels,
			Interval<int> perksCounts,
			Interval<int> weaponLevels)
		{
			// Returns None when no predefined team fits the faction and battle conditions, which
			// sends the caller to its fallback bot.
			var bots = GetAvailableBotDropTeams(gameConfig, factionLevelsCondition, battlesCountCondition);
			if (bots.Count == 0)
			{
				return Maybe<MatchedPlayerData>.None;
			}

			var matchedPlayerDropTeam = CreateDropTeam(
				random: random,
				bots,
				characterLevels: characterLevels,
				perksCounts: perksCounts,
				weaponLevels: weaponLevels,
				out var selectedDropTeam);

			return Maybe<MatchedPlayerData>.Some(new MatchedPlayerData(new Bundle())
			{
				PlayerName = BotNameGenerator.GenerateName(),
				PlayerTeam = teamName,
				DropTeamName = Maybe.Some(selectedDropTeam.Name),
				DropTeam = matchedPlayerDropTeam,
				IsBot = true
			});
		}

		private static IReadOnlyList<PredefinedDropTeam> GetAvailableBotDropTeams(
			JasGameConfig gameConfig,
			Interval<int> factionLevelsCondition,
			Interval<int> battlesCountCondition)
		{
			var availableDropTeams = new List<PredefinedDropTeam>();
			foreach (var predefinedDropTeam in gameConfig.BotsDropTeams.PredefinedDropTeams)
			{
				if (predefinedDropTeam.FactionLevelCondition.Intersects(factionLevelsCondition)
				    && predefinedDropTeam.BattleNumberCondition.Intersects(battlesCountCondition))
				{
					availableDropTeams.Add(predefinedDropTeam);
				}
			}

			return availableDropTeams;
		}

		private static MatchedPlayerDropTeam CreateDropTeam(
			Random random,
			IReadOnlyList<PredefinedDropTeam> bots,
			Interval<int> characterLevels,
			Interval<int> perksCounts,
			Interval<int> weaponLevels,
			out PredefinedDropTeam outSelectedDropTeam)
		{
			// The list is non-empty here because TryCreateBot returns before calling when it is
			// empty; Next(count) picks an index uniformly.
			var predefinedDropTeam = bots[random.Next(bots.Count)];

			outSelectedDropTeam = predefinedDropTeam;

			var dictionary = new List<(SlotNumber, MatchedPlayerDropTeamMember)>();
			// Each template member keeps its slot, character ids and weapon ids, while its levels
			// and perks are rerolled from the measured ranges.
			foreach (var (slotNumber, member) in predefinedDropTeam.DropTeam.Members)
			{
				// A perk total of 0 gives no perk entries; otherwise one entry pairs a random 1 or
				// 2 (Next(1,3) excludes 3) with the whole total.
				var numberOfPerks = Interval.Rnd(perksCounts, random, 0, int.MaxValue);
				var randomPerks = numberOfPerks == 0
					? Array.Empty<(int, int)>()
					: new[] { (random.Next(1, 3), numberOfPerks) };

				var matchedPlayerDropTeamCharacter = MatchedPlayerDropTeamCharacter.Create(
					member.Character.Id,
					member.Character.ItemId,
					level: Interval.Rnd(characterLevels, random, 0, int.MaxValue),
					perksProgression: randomPerks);

				var dict = new Dictionary<SlotNumber, MatchedPlayerDropTeamWeapon>();
				foreach (var (slotNumberInBag, weapon) in member.Weapons)
				{
					// Weapons keep their template slot and id, get a rerolled level, and get an
					// empty progression list.
					dict[slotNumberInBag] = MatchedPlayerDropTeamWeapon.Create(
						weapon.Id,
						level: Interval.Rnd(weaponLevels, random, 0, int.MaxValue),
						Array.Empty<(int, int)>());
				}

				dictionary.Add((slotNumber, MatchedPlayerDropTeamMember.Create(matchedPlayerDropTeamCharacter, dict)));
			}

			return MatchedPlayerDropTeam.Create(dictionary);
		}
	}
}
