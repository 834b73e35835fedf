/*
 * Builds the game config the model tests run on and opens player sessions over it. Raw() assembles
 * blueprints for rewards, progressions, units, drop teams, shops and quests; Internal parses them
 * once through JasGameConfigParser, and every NewPlayer shares the result at version 1. Session
 * wraps a player in a JasPlayer, with a Context for a live command or none for the offline view,
 * converting the player's config on each call. The script engine is held per thread because
 * parsing and quest updates both run scripts with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Config.Parsers;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecJasMetaModel.Tests
{
    /// <summary>
    /// A small raw game config as design data writes it, and a player session over the config
    /// that JasGameConfigParser builds from it.
    /// </summary>
    public static class TestConfig
    {
        /// <summary>
        /// A session holds its engine alone, as the engine pool lends them: one per test thread.
        /// </summary>
        public static IScriptEngine ScriptEngine => Engines.Value;

        /// <summary>
        /// ThreadLocal gives each thread its own engine, created on first use, so tests running in
        /// parallel never share one.
        /// </summary>
        private static readonly ThreadLocal<IScriptEngine> Engines = new(() => new NeoLuaScriptEngineFactory().Create());

        public static GameConfig Raw()
        {
            // Starts from an empty collection and adds every section's blueprints in one call.
            var config = new GameConfig(new BlueprintsCollection(Array.Empty<Blueprint>()));
            return config.AddBlueprints(Rewards().Concat(Progressions()).Concat(Units()).Concat(DropTeams()).Concat(Shops()).Concat(Quests()));
        }

        /// <summary>
        /// A single part named main carries all blueprints; its byte payload is left empty.
        /// </summary>
        public static Validated<GameConfigWithParts, Error> Parse(GameConfig raw) =>
            new JasGameConfigParser().CreateGameConfig(ScriptEngine, new[]
            {
                new ModelDataSource<GameConfigPart>("main", Array.Empty<byte>(), new GameConfigPart("main", raw.Blueprints))
            });

        /// <summary>
        /// Parsed on first use and reused by all players, so the config is built once per test run.
        /// </summary>
        private static readonly Lazy<GameConfig> Internal = new(() =>
        {
            var built = Parse(Raw());
            // A failed parse throws with every error message joined by semicolons, so each test
            // reports why the config is invalid.
            if (built.IsFail) throw new InvalidOperationException(string.Join("; ", built.Errors.Select(e => e.Message)));
            return built.Model.Config;
        });

        /// <summary>
        /// A new player, as the session keeps it, holding the given currency.
        /// </summary>
        public static Player NewPlayer(int soft = 0, int hard = 0)
        {
            // Every player has the same id p1 and config version 1.
            var player = new Player(new PlayerId("p1"), new Versioned<GameConfig>(Internal.Value, new Version(1)), new EventsRegistry());
            // Amounts of zero or less add nothing, so the defaults leave an empty wallet.
            if (soft > 0) player.Wallet.Put(Currencies.Soft, soft);
            if (hard > 0) player.Wallet.Put(Currencies.Hard, hard);
            return player;
        }

        /// <summary>
        /// The model a command's handler works on at the given time; without a context it is the
        /// read-only view the client builds from a snapshot.
        /// </summary>
        public static JasPlayer Session(Player player, DateTime now, bool offline = false)
        {
            // Offline leaves the context null; otherwise it is a client operation at the given
            // time, with a fresh transaction id and the thread's engine.
            var context = offline ? null : new Context(OperationSource.Client, TransactionId.Generate(), now,
                player.GameConfig, player, new PlayerSessionData(), ScriptEngine);
            // The JAS config is derived from the player's config on each call and keeps its
            // version.
            var config = new Versioned<JasGameConfig>(JasGameConfig.CreateFrom(player.GameConfig.Value), player.GameConfig.Version);
            return new JasPlayer(player, config, context);
        }

        /// <summary>
        /// Builds a bundle snapshot from key and value pairs, so an attribute can hold nested,
        /// structured data such as slots.
        /// </summary>
        private static BundleSnapshot Snapshot(params (BundleKey Key, BundleValue Value)[] entries)
        {
            var bundle = new Bundle();
            foreach (var (key, value) in entries) bundle[key] = value;
            return bundle.CreateSnapshot();
        }

        /// <summary>
        /// A reward container of one currency thing, in group g.
        /// </summary>
        private static Blueprint Reward(string id, string currency, int amount) => new BlueprintBuilder()
            .WithId(id).WithTags("reward")
            .AddAttribute("group/id", "g").AddAttribute("thing/category", "Currency")
            .AddAttribute("thing/name", currency).AddAttribute("thing/quantity", amount)
            .Build();

        /// <summary>
        /// r_level pays each level-up, r_quest each quest and the soft pack, r_day1 and r_day2 the
        /// two calendar days.
        /// </summary>
        private static IEnumerable<Blueprint> Rewards()
        {
            yield return Reward("r_level", "soft", 10);
            yield return Reward("r_quest", "soft", 50);
            yield return Reward("r_day1", "soft", 5);
            yield return Reward("r_day2", "hard", 1);
            // One of two weighted entries, so a loot box roll depends on the seed.
            yield return new BlueprintBuilder().WithId("r_chest").WithTags("reward")
                .AddAttribute("group/id", "g").AddAttribute("thing/category", "Currency")
                .AddAttribute("thing/name", "soft").AddAttribute("thing/quantity", 7)
                .SeparateBundle()
                .AddAttribute("thing/category", "Currency")
                .AddAttribute("thing/name", "hard").AddAttribute("thing/quantity", 3)
                .Build();
        }

        /// <summary>
        /// Each faction's progression has one step of 100 exp rewarded with r_level; the account
        /// progression has one r_level bundle per faction.
        /// </summary>
        private static IEnumerable<Blueprint> Progressions()
        {
            foreach (var faction in Faction.All)
                yield return new BlueprintBuilder().WithId(faction.Name + "_progression")
                    .AddAttribute("Exp", 100).AddAttribute("rewardsContainer", "r_level").Build();
            var account = new BlueprintBuilder().WithId("account_progression");
            // The loop value is unused; the loop only repeats one bundle per faction.
            foreach (var _ in Faction.All)
                account.AddAttribute("rewardsContainer", "r_level").SeparateBundle();
            yield return account.Build();
        }

        private static IEnumerable<Blueprint> Units()
        {
            // Slot 0 carries the rifle at Medium weight; both characters share this snapshot.
            var slots = Snapshot((0, Snapshot(("weapon", "w_rifle"), ("weight", "Medium"))));
            yield return new BlueprintBuilder().WithId("c_scout").WithTags("character", "bastion")
                .AddAttribute("hp", 100).AddAttribute("Speed", 5.0).AddAttribute("Ability", "dash").AddAttribute("ProgressionKind", "Scout")
                .AddAttribute("slot", slots).Build();
            // c_heavy costs 500 soft to unlock, which the buy tests straddle with 499 and 600.
            yield return new BlueprintBuilder().WithId("c_heavy").WithTags("character", "bastion")
                .AddAttribute("hp", 300).AddAttribute("Speed", 3.0).AddAttribute("Ability", "shield")
                .AddAttribute("slot", slots)
                .AddAttribute("unlock/price/currency", "soft").AddAttribute("unlock/price/amount", 500).Build();
            yield return new BlueprintBuilder().WithId("w_rifle").WithTags("weapon", "bastion")
                .AddAttribute("damage", 10).AddAttribute("power", 1).AddAttribute("weight", "Medium").Build();
            // The cannon needs account level 2 and then 200 soft.
            yield return new BlueprintBuilder().WithId("w_cannon").WithTags("weapon", "bastion")
                .AddAttribute("damage", 50).AddAttribute("power", 5).AddAttribute("weight", "Medium")
                .AddAttribute("unlock/account/level", 2)
                .AddAttribute("unlock/price/currency", "soft").AddAttribute("unlock/price/amount", 200).Build();
            // One upgrade of the scout, to level 2, paid in scout tokens and soft currency.
            yield return new BlueprintBuilder().WithId("c_scout_progression").WithTags("Progression")
                .AddAttribute("Unit", "c_scout").AddAttribute("Level", 2).AddAttribute("TokenKind", "StatUp")
                .AddAttribute("TokenAmount", 1).AddAttribute("Currency", "soft").AddAttribute("CurrencyAmount", 40)
                .Build();
        }

        /// <summary>
        /// Each faction's drop team has a first bundle preset with the scout and rifle, and a
        /// second, slot 1, that costs 100 soft to unlock.
        /// </summary>
        private static IEnumerable<Blueprint> DropTeams()
        {
            foreach (var faction in Faction.All)
                yield return new BlueprintBuilder().WithId(faction.Name + "_dropteam")
                    .AddAttribute("character", "c_scout").AddAttribute("Weapon1", "w_rifle")
                    .SeparateBundle()
                    .AddAttribute("unlock/price/currency", "soft").AddAttribute("unlock/price/amount", 100)
                    .Build();
            // The tutorial points at the Bastion drop team.
            yield return new BlueprintBuilder().WithId("Tutorial").AddAttribute("dropteam", "bastion_dropteam").Build();
        }

        private static IEnumerable<Blueprint> Shops()
        {
            // A fixed UTC start date for the upgrade token schedule.
            yield return new BlueprintBuilder().WithId("UpgradeTokensSettings")
                .AddAttribute("StartDate", new DateTime(2026, 1, 5, 0, 0, 0, DateTimeKind.Utc)).Build();
            // Its one week entry sets a limit of 5 for scout StatUp tokens and a price of 10 soft.
            yield return new BlueprintBuilder().WithId("UpgradeTokensSchedule")
                .AddAttribute("week", 1).AddAttribute("UnitKind", "Scout").AddAttribute("TokenKind", "StatUp")
                .AddAttribute("UpgradeTokenLimit", 5).AddAttribute("Currency", "soft").AddAttribute("CurrencyAmount", 10)
                .Build();
            // A soft pack that pays r_quest for 5 hard.
            yield return new BlueprintBuilder().WithId("SoftPacksCurrencyShop")
                .AddAttribute("Id", "soft_pack").AddAttribute("Reward", "r_quest")
                .AddAttribute("Currency", "hard").AddAttribute("CurrencyAmount", 5).Build();
            // A hard pack entry that names only its in-app purchase id.
            yield return new BlueprintBuilder().WithId("HardPacksCurrencyShop").AddAttribute("Iap", "gems_small").Build();
            // free has a limit of 1 and no price; paid costs 10 hard and has no limit; both roll
            // r_chest.
            yield return new BlueprintBuilder().WithId("loot_box_shop")
                .AddAttribute("slotId", "free").AddAttribute("rarity", "Tier1").AddAttribute("reward", "r_chest")
                .AddAttribute("limit/count", 1)
                .SeparateBundle()
                .AddAttribute("slotId", "paid").AddAttribute("rarity", "Tier2").AddAttribute("reward", "r_chest")
                .AddAttribute("price/currency", "hard").AddAttribute("price/amount", 10)
                .Build();
            // Two days in order: r_day1, then r_day2.
            yield return new BlueprintBuilder().WithId("weekly_calendar").WithTags("weekly_calendar")
                .AddAttribute("Reward", "r_day1").SeparateBundle().AddAttribute("Reward", "r_day2").Build();
            // premium carries a RentContent bonus of 1 and no extra gold or silver.
            yield return new BlueprintBuilder().WithId("premium").WithTags("subscription")
                .AddAttribute("tier", "Tier1").AddAttribute("additionalGold", 0).AddAttribute("additionalSilver", 0)
                .AddAttribute("bonusType", "RentContent").AddAttribute("bonusValue", 1).Build();
            // Sold under sku premium_week for a duration of 7 days.
            yield return new BlueprintBuilder().WithId("subscriptions_shop")
                .AddAttribute("subscriptionId", "premium").AddAttribute("duration", "7d").AddAttribute("sku", "premium_week")
                .Build();
        }

        /// <summary>
        /// daily renews every 24 hours, allows 1 reroll and holds 1 of two candidates, so a reroll
        /// always has another quest to take.
        /// </summary>
        private static IEnumerable<Blueprint> Quests()
        {
            yield return new BlueprintBuilder().WithId("daily").WithTags("quest_group")
                .AddAttribute("schedule/period", "24h").AddAttribute("rerolls", 1)
                .AddAttribute("bag/capacity", 1).AddAttribute("bag/quests", "daily_quest").Build();
            foreach (var id in new[] { "q_win", "q_play" })
                yield return Quest(id, "daily_quest").Build();
            // A group without a schedule: its quest is granted once another quest completes.
            yield return new BlueprintBuilder().WithId("chain").WithTags("quest_group")
                .AddAttribute("bag/capacity", 1).AddAttribute("bag/quests", "chain_quest").Build();
            // q_next is granted on the QuestCompleted trigger rather than on a schedule.
            yield return Quest("q_next", "chain_quest").AddAttribute("grant/trigger", "QuestCompleted").Build();
            // Two places but one uniqueness group: only one of these is held at a time.
            yield return new BlueprintBuilder().WithId("weekly").WithTags("quest_group")
                .AddAttribute("schedule/period", "Weekly").AddAttribute("bag/capacity", 2).AddAttribute("bag/quests", "weekly_quest").Build();
            // Both weekly candidates share uniqueness group 1.
            foreach (var id in new[] { "q_kills", "q_headshots" })
                yield return Quest(id, "weekly_quest").AddAttribute("uniquenessGroup", 1).Build();
        }

        /// <summary>
        /// Every quest has weight 1, grant and activate conditions of true, a counter source of 1
        /// against a target of 1, and r_quest as its reward.
        /// </summary>
        private static BlueprintBuilder Quest(string id, string bag) => new BlueprintBuilder().WithId(id).WithTags("quest", bag)
            .AddAttribute("weight", 1).AddAttribute("grant/condition", "true").AddAttribute("activate/condition", "true")
            .AddAttribute("counter/source", "1").AddAttribute("counter/target", 1)
            .AddAttribute("reward", "r_quest").AddAttribute("icon", "icon").AddAttribute("loc/key", id);
    }
}
