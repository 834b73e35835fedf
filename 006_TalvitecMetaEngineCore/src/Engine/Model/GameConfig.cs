/*
 * Defines the game configuration and its supporting records. GameConfig holds the blueprint
 * collection, which is built either directly or by FromParts, which gathers the blueprints of
 * named GameConfigParts into one collection. The remaining classes only store their constructor
 * arguments. They describe config history, pages of history entries, the parts a config was built
 * from and change sets of part actions.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    ///     Represents configurable parts of game engine.
    /// </summary>
    public sealed class GameConfig
    {
        /// <summary>
        /// Shared configuration with no blueprints.
        /// </summary>
        public static readonly GameConfig Empty = new GameConfig(new BlueprintsCollection(Enumerable.Empty<Blueprint>()));

        public readonly BlueprintsCollection Blueprints;


        /// <summary>
        /// Concatenates blueprints in part order, then in their order within each part, and drops
        /// the part names; empty input gives a config with no blueprints. How repeated blueprints
        /// are handled is left to BlueprintsCollection.
        /// </summary>
        public static GameConfig FromParts(IEnumerable<GameConfigPart> parts)
        {
            var blueprints = new List<Blueprint>();
            foreach (var gameConfigPart in parts)
            {
                blueprints.AddRange(gameConfigPart.Blueprints);
            }

            return new GameConfig(new BlueprintsCollection(blueprints));
        }

        public GameConfig(BlueprintsCollection blueprints)
        {
            Blueprints = blueprints;
        }
    }

    /// <summary>
    /// Summary row for one config version: creation time, version, author, blueprint count and a
    /// Size value.
    /// </summary>
    public class GameConfigHistoryEntry
    {
        public readonly System.DateTime          CreatedAt;
        public readonly Version                  Version;
        public readonly string                   Author;
        public readonly int BlueprintsCount;
        public readonly int Size;

        public GameConfigHistoryEntry(System.DateTime createdAt, Version version, string author, int blueprintsCount, int size)
        {
            CreatedAt   = createdAt;
            Version     = version;
            Author      = author;
            BlueprintsCount = blueprintsCount;
            Size = size;
        }
    }

    /// <summary>
    /// TotalEntries and the Entries list are stored independently, and nothing here checks that
    /// they agree.
    /// </summary>
    public class GameConfigHistoryPage
    {
        public readonly int                                   TotalEntries;
        public readonly IReadOnlyList<GameConfigHistoryEntryV2> Entries;

        public GameConfigHistoryPage(int totalEntries, IReadOnlyList<GameConfigHistoryEntryV2> entries)
        {
            TotalEntries = totalEntries;
            Entries      = entries;
        }
    }

    /// <summary>
    /// History entry that lists, for each part, its name, the action taken and a source string.
    /// </summary>
    public class GameConfigHistoryEntryV2
    {
        public readonly Version Version;
        public readonly System.DateTime Timestamp;
        public readonly string Author;
        public readonly IReadOnlyList<GameConfigHistoryEntryV2.Part> Parts;

        public GameConfigHistoryEntryV2(Version version, System.DateTime timestamp, string author, IReadOnlyList<GameConfigHistoryEntryV2.Part> parts)
        {
            Version = version;
            Timestamp = timestamp;
            Author = author;
            Parts = parts;
        }

        public class Part
        {
            public readonly string Name;
            public readonly GameConfigPartActionType Action;
            public readonly string Source;

            public Part(string name, GameConfigPartActionType action, string source)
            {
                Name = name;
                Action = action;
                Source = source;
            }
        }
    }

    /// <summary>
    /// A named slice of the config; FromParts merges the Blueprints of several such parts.
    /// </summary>
    public sealed class GameConfigPart
    {
        public readonly string Name;
        public readonly BlueprintsCollection Blueprints;

        public GameConfigPart(string name, BlueprintsCollection blueprints)
        {
            Name = name;
            Blueprints = blueprints;
        }
    }

    /// <summary>
    /// Pairs a built config with the part data sources it came from, as
    /// PassThroughGameConfigBuilder returns it.
    /// </summary>
    public class GameConfigWithParts
    {
        public readonly GameConfig                                     Config;
        public readonly IReadOnlyCollection<ModelDataSource<GameConfigPart>> Parts;

        public GameConfigWithParts(GameConfig config, IReadOnlyCollection<ModelDataSource<GameConfigPart>> parts)
        {
            Config = config;
            Parts  = parts;
        }
    }

    /// <summary>
    /// Records a config change: its version, time, author and the actions applied to parts.
    /// </summary>
    public class GameConfigChangeSet
    {
        public readonly Version Version;
        public readonly System.DateTime Timestamp;
        public readonly string Author;
        public readonly IReadOnlyList<GameConfigPartAction> Actions;

        public GameConfigChangeSet(Version version, System.DateTime timestamp, string author, IReadOnlyList<GameConfigPartAction> actions)
        {
            Version = version;
            Timestamp = timestamp;
            Author = author;
            Actions = actions;
        }
    }

    /// <summary>
    /// Unlike the other holders here, its fields are public and writable.
    /// </summary>
    public class GameConfigPartAction
    {
        public string                      PartName;
        public GameConfigPartActionType Action;

        public GameConfigPartAction(string partName, GameConfigPartActionType action)
        {
            PartName = partName;
            Action   = action;
        }
    }
}
