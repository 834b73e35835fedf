/*
 * Turns a MapDto, a holder of settable raw fields, into an immutable Map with a name, two int
 * intervals built from optional min/max bounds, and a list of game modes. From parses each
 * game-mode string and falls back to a one-item default list when none are given.
 * GetRandomGameMode then picks one of those modes with a Random that the caller supplies, so the
 * caller controls seeding and can reuse one generator across maps.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;

namespace Talvitec.Jas.Meta.Model.Maps
{
    public class Map
    {
        public static Map From(MapDto dto)
        {
            var gamemodes = new List<GameMode>();
            // A null GameModes array is handled like an empty one, so both end in the default list
            // below.
            if (dto.GameModes != null)
            {
                foreach (var gm in dto.GameModes)
                {
                    gamemodes.Add(GameMode.Parse(gm));
                }
            }

            var name = dto.Name;
            // The nullable bounds are passed to Interval.Create as they are, with no defaulting
            // here.
            var factionLevel = Interval.Create(dto.MinFactionLevel, dto.MaxFactionLevel);
            var battlesCount = Interval.Create(dto.MinBattlesCount, dto.MaxBattlesCount);
            
            // For example, GameModes = [] or null gives a map whose only mode is BeaconRush, while
            // ["x"] gives just the parsed "x".
            var availableGameModes = (gamemodes.Count == 0 ? DefaultGameModes : gamemodes);
            return new Map(name, factionLevel, battlesCount, availableGameModes);
        }
        
        public static readonly Tag Tag = Tag.ValueOf("map");
        public static readonly BundleKey DtoKey = "dto";
        
        readonly IReadOnlyList<GameMode> _availableGameModes;

        public readonly string Name;
        public readonly Interval<int> FactionCondition;
        public readonly Interval<int> BattlesCondition;

        public Map(
            string name,
            Interval<int> factionCondition,
            Interval<int> battlesCondition,
            IReadOnlyList<GameMode> availableGameModes)
        {
            Name = name;
            FactionCondition = factionCondition;
            BattlesCondition = battlesCondition;
            _availableGameModes = availableGameModes;
        }
        
        public GameMode GetRandomGameMode(Random rnd)
        {
            if (_availableGameModes.Count == 0)
                return _availableGameModes[0];
            
            // The remainder keeps the index within 0..Count-1; with three modes, a draw of 7 gives
            // 7 % 3 = 1, the second mode.
            var index = Math.Abs(rnd.Next()) % _availableGameModes.Count;
            return _availableGameModes[index];
        }
        
        /// <summary>
        /// Every map built from a DTO without game modes shares this same list instance.
        /// </summary>
        static readonly IReadOnlyList<GameMode> DefaultGameModes = new[] { GameMode.BeaconRush };
    }

    /// <summary>
    /// Plain data holder for one map's raw fields; every bound is optional and GameModes holds
    /// unparsed names.
    /// </summary>
    public class MapDto
    {
        public string Name
        {
            get; set;
        }
        
        public int? MinFactionLevel
        {
            get; set;
        }
        
        public int? MaxFactionLevel
        {
            get; set;
        }
        
        public int? MinBattlesCount
        {
            get; set;
        }
        
        public int? MaxBattlesCount
        {
            get; set;
        }
        
        public string[] GameModes
        {
            get; set;
        }
    }
}
