/*
 * Validates every blueprint tagged as a map and rebuilds each one as a new blueprint with the same
 * id and tags, whose bundle holds a MapDto. For each map it reads the name, optional faction and
 * battle-count bounds, and an optional list of game modes. Errors from all maps are collected
 * before anything is returned. Map names must be unique ignoring case, which is tracked through a
 * set shared by the whole loop. Faction levels are 1-based in config and stored 0-based in the
 * DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Maps
{
    public static class MapsParser
    {
#region Keys

        public static readonly BundleKey NameKey = "Name";
        public static readonly BundleKey MinFactionKey = "FactionLevelFrom";
        public static readonly BundleKey MaxFactionKey = "FactionLevelTo";
        public static readonly BundleKey MinBattlesKey = "BattleFrom";
        public static readonly BundleKey MaxBattlesKey = "BattleTo";
        private static readonly BundleKey GameModesKey = "GameModes";

#endregion

#region Parse

        public static Validated<List<Blueprint>, Error> Parse(GameConfig gameConfig)
        {
            var rawMaps = gameConfig.Blueprints.FindByTag(Map.Tag);

            List<Error> errors = null;

            var maps = new List<Blueprint>();
            // Shared by every ParseMap call and case-insensitive, so "Desert" and "desert" count
            // as the same name.
            var foundMapsNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var rawMap in rawMaps) {
                // ParseMap can add a duplicate-name error straight into errors while still
                // returning a successful result. That error alone then makes the method return the
                // error list below.
                var parsedMapVoc = ParseMap(rawMap, foundMapsNames, ref errors);
                if (parsedMapVoc.CollectErrorsTo(ref errors)) {
                    continue;
                }

                maps.Add(parsedMapVoc.Model);
            }

            if (errors != null) {
                return errors;
            }

            return maps;
        }

        private static Validated<Blueprint, Error> ParseMap(Blueprint rawMap,
                                                            HashSet<string> foundMaps,
                                                            ref List<Error> errors)
        {
            // Local to one call; it only records whether adding this map's name to the shared set
            // failed.
            var duplicates = new HashSet<string>();

            // Faction keys pass 1 as their first bound, battle keys pass no bounds, and
            // ParseGameModes supplies its own validated result.
            Validated<
                    Blueprint,
                    Error> mapVoc = Validation.Join(ValidationHelpers.ValidatedNotEmptyString(rawMap, NameKey),
                                                    out var mapName)
                                              .Join(ValidationHelpers.ValidatedIntOpt(rawMap,
                                                                                      MinFactionKey,
                                                                                      1,
                                                                                      null),
                                                    out var minFactionLevel)
                                              .Join(ValidationHelpers.ValidatedIntOpt(rawMap,
                                                                                      MaxFactionKey,
                                                                                      1,
                                                                                      null),
                                                    out var maxFactionLevel)
                                              .Join(ValidationHelpers.ValidatedIntOpt(rawMap,
                                                                                      MinBattlesKey,
                                                                                      null,
                                                                                      null),
                                                    out var minBattlesCount)
                                              .Join(ValidationHelpers.ValidatedIntOpt(rawMap,
                                                                                      MaxBattlesKey,
                                                                                      null,
                                                                                      null),
                                                    out var maxBattlesCount)
                                              .Join(ParseGameModes(rawMap), out var gameModes)
                                              .Produce(() => {
                                                           // A name is checked against the shared set only once
                                                           // every field has validated, so a map with other
                                                           // errors does not register its name.
                                                           if (!foundMaps.Add(mapName)) {
                                                               duplicates.Add(mapName);
                                                           }

                                                           // Example: FactionLevelFrom 1 and FactionLevelTo 5
                                                           // become MinFactionLevel 0 and MaxFactionLevel 4.
                                                           // Absent keys become null, and battle counts are
                                                           // copied unchanged.
                                                           var dto = new MapDto {
                                                               Name = mapName,
                                                               MinFactionLevel = minFactionLevel.Map(value =>
                                                                       (int?) (value - 1))
                                                                   .GetOrElse((int?) null),
                                                               MaxFactionLevel = maxFactionLevel.Map(value =>
                                                                       (int?) (value - 1))
                                                                   .GetOrElse((int?) null),
                                                               MinBattlesCount = minBattlesCount.Map(value => (int?) value)
                                                                   .GetOrElse((int?) null),
                                                               MaxBattlesCount = maxBattlesCount.Map(value => (int?) value)
                                                                   .GetOrElse((int?) null),
                                                               GameModes = gameModes
                                                           };

                                                           var bundle = new Bundle();
                                                           bundle.SetDto(Map.DtoKey, dto);

                                                           var bundleSnapshot = bundle.CreateSnapshot();

                                                           // Keeps the raw id and copies the raw tags, which
                                                           // include Map.Tag, so MapsLoader later finds the
                                                           // rebuilt blueprint by that tag.
                                                           return new Blueprint(rawMap.Id, bundleSnapshot,
                                                                                new HashSet<Tag>(rawMap.Tags));
                                                       });

            // The duplicate error goes into the caller's list rather than into mapVoc, so it is
            // reported even though mapVoc itself succeeded.
            if (duplicates.Count > 0) {
                if (errors == null) {
                    errors = new List<Error>();
                }

                errors.Add(new Error(rawMap.Source(),
                                     ValidationHelpers.Location(NameKey),
                                     $"Map with name '{mapName}' found more then once."));
            }

            return mapVoc;
        }

        /// <summary>
        /// Returns null when GameModes is absent, and also when the value holds only separators,
        /// since no mode is added then. Otherwise it returns the trimmed names in config order.
        /// </summary>
        private static Validated<string[],
                Error> ParseGameModes(Blueprint rawMap)
        {
            List<Error> errors = null;

            var gameModesVoc = rawMap.ValidatedStringOpt(rawMap, GameModesKey);

            if (gameModesVoc.CollectErrorsTo(ref errors)) {
                return Validated<string[],
                        Error>.Fail(errors);
            }

            if (!gameModesVoc.Model.TryGet(out var gameModesValue)) {
                return Validated<string[],
                        Error>.Success(null);
            }

            List<string> gameModes = null;

            // Splits on commas and semicolons, then trims each piece. For example, "A; B,,C"
            // yields A, B and C, while an entry of only spaces survives RemoveEmptyEntries and
            // reaches TryParse as an empty string.
            foreach (var gameModeStr in gameModesValue.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                                                      .Select(str => str.Trim())) {
                // Each unknown mode is recorded and the loop moves on, so every bad entry in one
                // value is reported. Valid entries keep the config string, not the parsed value.
                if (!GameMode.TryParse(gameModeStr, out _)) {
                    if (errors == null) {
                        errors = new List<Error>();
                    }

                    errors.Add(new Error(rawMap.Source(),
                                         ValidationHelpers.Location(GameModesKey), $"Unknown game mode: {gameModeStr}"));

                    continue;
                }

                if (gameModes == null) {
                    gameModes = new List<string>();
                }

                gameModes.Add(gameModeStr);
            }

            if (errors != null) {
                return errors;
            }

            return gameModes?.ToArray();
        }

#endregion
    }
}
