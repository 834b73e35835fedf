/*
 * Global static settings for the next game room: connection target, player and room identity,
 * scene, test and matchmaking options, and the chosen drop team. Code elsewhere writes these
 * fields before a game and reads them later. Clear resets only the POI team and the spawn ring,
 * and leaves every other field unchanged. StartDropTeam holds either a drop team reference string
 * or an already resolved MatchedPlayerDropTeam, together with a faction.
 */
using System;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public static class GameRoomInfo
    {
        public static string ServerAddress;
        public static int ServerPort;
        public static string PlayerId;
        public static string PlayerName;
        public static string RoomId;
        public static string SceneName;
        public static GameObject Scenarios;

        public static Maybe<SquadData> SquadGoToBattleRequest;
        public static SimulationKind LocalNetworkSimulation;
        public static bool PcControls;
        public static Maybe<PerformanceSettings> TrackPerformance;
        public static Maybe<int> SpawnCharacter;
        public static StartDropTeam DropTeam;
        public static int StartBotCount;
        public static int TimeToEndAfterJoin;
        public static Maybe<int> MinPlayersCount;
        public static Maybe<int> MaxPlayersCount;
        public static Maybe<TimeSpan> WaitPlayersTime;
        public static GameMode GameMode { get; set; }
        
        /// <summary>
        /// Ring buffer of the last five spawn slots, filled by Spawn.
        /// </summary>
        public static readonly int[] Spawns = new int[5];
        public static Team Poi = Team.None;
        public static Team Team;

        private static int _spawnIndex = 0;

        public static void Clear()
        {
            Poi = Team.None;
            for (int i = 0; i < Spawns.Length; i++)
            {
                Spawns[i] = 0;
            }

            _spawnIndex = 0;
        }

        public static void Spawn(int slot)
        {
            Spawns[_spawnIndex] = slot;
            // The index wraps, so a sixth Spawn call overwrites the first entry rather than
            // growing the array.
            _spawnIndex = (_spawnIndex + 1) % Spawns.Length;
        }

        public static void SetDefaultPcControls()
        {
            PcControls = GetPcControls();
        }

        /// <summary>
        /// Mobile platforms never use PC controls. Elsewhere they are on unless GameSettings sets
        /// OverridePcControls.
        /// </summary>
        private static bool GetPcControls()
        {
            if (PlatformHelper.IsMobilePlatform)
                return false;

            return !GameSettings.Instance.OverridePcControls;
        }
    }

    public class StartDropTeam
    {
        /// <summary>
        /// Left holds a reference string, and Right holds a resolved drop team.
        /// </summary>
        private Either<string, MatchedPlayerDropTeam> _dropTeam;
        public readonly Faction Faction;

        public static StartDropTeam Create(MatchedPlayerDropTeam dropTeam, Faction faction) => 
            new StartDropTeam(Either<string, MatchedPlayerDropTeam>.Right(dropTeam), faction);
        
        /// <summary>
        /// Resolves the name immediately, so the result always has IsDropTeam true. A
        /// "DropTeams/" path names the predefined drop team after the prefix.
        /// </summary>
        public static StartDropTeam Create(JasGameConfig gameConfig, string dropTeamName)
        {
            // The name is normalized first, so a "DropTeams/" path and a bare name look up the
            // same predefined entry.
            var predefined = gameConfig.PredefinedDropTeams[DropTeamName.NormalizeDropTeamName(dropTeamName)];
            return Create(predefined.DropTeam, predefined.Faction);
        }

        public StartDropTeam(Either<string, MatchedPlayerDropTeam> dropTeam, Faction faction)
        {
            _dropTeam = dropTeam;
            Faction = faction;
        }

        /// <summary>
        /// Check this before reading Instance or Reference, because each one reads only one side of
        /// the Either.
        /// </summary>
        public bool IsDropTeam => _dropTeam.TryGetRight(out _);
        public bool IsDropTeamReference => !IsDropTeam;
        public MatchedPlayerDropTeam Instance => _dropTeam.GetRight();

        public string Reference => _dropTeam.GetLeft();
    }
}
