/*
 * Builds a typed, read-only view of a loaded GameConfig, with each section converted from the same
 * source by its own loader and kept in a readonly field. CreateFrom loads rewards first and hands
 * them to the sections that reference rewards. It reads subscriptions before the subscriptions
 * shop, which takes them as input. The private constructor mostly stores what it is given, but it
 * also picks the obsolete single weekly calendar, precomputes the bot drop teams and parses offers
 * itself. When built for a game server, quests are skipped and Quests is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config.Collectors;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.DropTeams.Parsing;
using Talvitec.Jas.Meta.Model.GameModes;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Maps;
using Talvitec.Jas.Meta.Model.Offers;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Quests.Parsing;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Shops.LootBox.Config;
using Description = Talvitec.Jas.Meta.Model.Shops.UpgradeTokensShopResetLimits.Description;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Subscriptions.Config;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

using CurrencyShopDescription = Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl.CurrencyShopDescription;

namespace Talvitec.Jas.Meta.Model.Config {
    
    public sealed class JasGameConfig {
        /// <summary>
        /// Kept as given; Offers is also parsed from it in the constructor.
        /// </summary>
        public readonly GameConfig Source;
        
        public readonly IReadOnlyDictionary<BlueprintId, CharacterDescription> Characters;
        public readonly IReadOnlyDictionary<BlueprintId, WeaponDescription> Weapons;
        
        public readonly UpgradeTokensShopSchedule UpgradeTokensShopSchedule;
        public readonly TutorialSettings Tutorial;
        public readonly IReadOnlyDictionary<string, PredefinedDropTeam> PredefinedDropTeams;
        /// <summary>
        /// The subset of PredefinedDropTeams flagged UsedForBots, computed once in the constructor.
        /// </summary>
        public readonly DropTeamsCollection BotsDropTeams;
        /// <summary>
        /// Comes from the UpgradeTokensShopResetLimits Description type, loaded in CreateFrom as
        /// lootResetData.
        /// </summary>
        public readonly Description UpgradeTokensShopResetDescription;
        public readonly IReadOnlyDictionary<Faction, FactionAbilityDescription> FactionAbilities;
        public readonly IapProductsCollection IapProducts;

        public readonly AccountProgressionDescription AccountProgression;
        public readonly IReadOnlyDictionary<GameMode, GameModeDescription> GameModes;
        
        /// <summary>
        /// Null when CreateFrom is called with gameServer set to true.
        /// </summary>
        public readonly QuestsConfig Quests;

        public readonly CurrencyShopDescription CurrencyShopDescription;

        public readonly DropTeamsConfig DropTeams;

        public readonly MapsCollection Maps;
        public readonly CommonSettings Settings;
        public readonly TypedCommonSettings TypedSettings;
        
        /// <summary>
        /// None when the config has no leagues blueprint.
        /// </summary>
        public readonly Maybe<LeaguesConfig> Leagues;
        /// <summary>
        /// Derived from WeeklyCalendars in the constructor and never left null.
        /// </summary>
        [Obsolete("Use WeeklyCalendars")]
        public readonly WeeklyCalendarDescription WeeklyCalendar;
        public readonly IReadOnlyList<WeeklyCalendarDescription> WeeklyCalendars;
        
        public readonly LootBoxShopDescription LootBoxShop;
        public readonly MatchmakingSettings MatchmakingSettings;
        
        public readonly SubscriptionsCollection Subscriptions;
        public readonly SubscriptionsShop SubscriptionsShop;

        /// <summary>
        /// Unlike the other fields, parsed inside the constructor rather than in CreateFrom.
        /// </summary>
        public readonly OffersConfig Offers;
        /// <summary>
        /// gameServer defaults to false; passing true skips only the quests transform, while every
        /// other loader runs in both cases.
        /// </summary>
        public static JasGameConfig CreateFrom(GameConfig source, bool gameServer = false)
        {
            IReadOnlyDictionary<BlueprintId, CharacterDescription> characters = CharacterDescriptionsLoader.LoadCharacters(source);
            IReadOnlyDictionary<BlueprintId, WeaponDescription> weapons = WeaponDescriptionsLoader.LoadWeapons(source);
            UpgradeTokensShopSchedule upgradeTokensShopSchedule = UpgradeTokensShopScheduleLoader.LoadSchedule(source);
            IReadOnlyDictionary<string, PredefinedDropTeam> predefinedDropTeams = PredefinedDropTeamsLoader.LoadDropTeams(source);
            var tutorial = TutorialSettings.LoadFrom(source);
            var lootResetData = Description.Materialize(source);
            
            // Loaded before the sections that take it: account progression, currency shop, IAP
            // products, leagues, weekly calendars, loot box shop and quests.
            var rewards = RewardsCollection.From(source);
            var accountProgression = AccountProgressionDescription.FromIntermediateConfig(source, rewards);
            // Uses the intermediate path, so every game mode gets an entry, with empty
            // requirements where no blueprint exists.
            var gameModes = GameModeDescription.FromIntermediateConfig(source);
            var factionAbilities = FactionAbilityDescriptionsLoader.Load(source);
            var dropTeams = DropTeamsConfigFromIntermediate.Transform(source);
            var currencyShopDescription = CurrencyShopLoader.LoadShopDescription(source, rewards);
            var iapProducts = IapProductsLoader.Load(source, rewards);
            var maps = MapsLoader.Load(source);
            var settings = CommonSettings.CreateFrom(source, b => b.TdmTransformers());
            var typedCommonSettings = TypedCommonSettings.Deserialize(source);
            var leagues = CreateLeaguesConfig(source, rewards);
            var weeklyCalendars = WeeklyCalendarConfig.Deserialize(source, rewards);
            var lootBoxShopDescription = LootBoxShopConfig.InternalToModel(source, rewards);
            var matchmakingSettings = MatchmakingSettings.ToModel(source);
            var subscriptionsCollection = SubscriptionsCollectionSerializer.Deserialize(source);
            // Must come after subscriptionsCollection, which it takes as input.
            var subscriptionsShop = SubscriptionsShopSerializer.Deserialize(source, subscriptionsCollection);

#pragma warning disable CS0618
            // Arguments are positional and follow the constructor's parameter order; lootResetData
            // fills upgradeTokensShopResetDescription, and the quests slot receives null on a game
            // server.
            return new JasGameConfig(
                source,
                characters,
                weapons,
                upgradeTokensShopSchedule,
                predefinedDropTeams,
                tutorial,
                lootResetData,
                accountProgression,
                gameModes,
                factionAbilities,
                gameServer ? null : QuestsConfigFromIntermediate.Transform(source, rewards),
                currencyShopDescription,
                dropTeams,
                iapProducts,
                maps,
                settings,
                typedCommonSettings,
                leagues,
                weeklyCalendars,
                lootBoxShopDescription,
                matchmakingSettings,
                subscriptionsCollection,
                subscriptionsShop
                );
#pragma warning restore CS0618
        }
        
        /// <summary>
        /// Private, so instances are created only through CreateFrom; it stores most arguments as
        /// given.
        /// </summary>
        JasGameConfig(
            GameConfig source,
            IReadOnlyDictionary<BlueprintId, CharacterDescription > characters
            , IReadOnlyDictionary<BlueprintId, WeaponDescription> weapons
            , UpgradeTokensShopSchedule upgradeTokensShopSchedule
            , IReadOnlyDictionary<string, PredefinedDropTeam> predefinedDropTeams
            , TutorialSettings tutorial
            , Description upgradeTokensShopResetDescription
            , AccountProgressionDescription accountProgression
            , IReadOnlyDictionary<GameMode, GameModeDescription> gameModes
            , IReadOnlyDictionary<Faction, FactionAbilityDescription> factionAbilities
            , QuestsConfig questsConfig
            , CurrencyShopDescription currencyShopDescription
            , DropTeamsConfig dropTeams
            , IapProductsCollection iapProducts
            , MapsCollection maps
            , CommonSettings settings
            , TypedCommonSettings typedSettings
            , Maybe<LeaguesConfig> leagues
            , IReadOnlyList<WeeklyCalendarDescription> weeklyCalendars
            , LootBoxShopDescription lootBoxShop
            , MatchmakingSettings matchmakingSettings
            , SubscriptionsCollection subscriptions
            , SubscriptionsShop subscriptionsShop
        )
        {
            Source = source;
            Characters = characters;
            Weapons = weapons;
            UpgradeTokensShopSchedule = upgradeTokensShopSchedule;
            PredefinedDropTeams = predefinedDropTeams;
            Tutorial = tutorial;
            UpgradeTokensShopResetDescription = upgradeTokensShopResetDescription;
            AccountProgression = accountProgression;
            GameModes = gameModes;
            FactionAbilities = factionAbilities;
            Quests = questsConfig;
            CurrencyShopDescription = currencyShopDescription;
            DropTeams = dropTeams;
            IapProducts = iapProducts;
            Maps = maps;
            Settings = settings;
            TypedSettings = typedSettings;
            Leagues = leagues;
#pragma warning disable CS0618
            WeeklyCalendars = weeklyCalendars;
            // FirstOrDefault yields null when no calendar's Id equals the general calendar
            // blueprint id, and ?? then substitutes WeeklyCalendarConfig.DefaultGeneralCalendar,
            // so the field is set even for an empty list.
            WeeklyCalendar = weeklyCalendars.FirstOrDefault(c => c.Id == ConfigKeys.GeneralCalendarBlueprintId.Value) ??
                             WeeklyCalendarConfig.DefaultGeneralCalendar;
#pragma warning restore CS0618
            LootBoxShop = lootBoxShop;
            MatchmakingSettings = matchmakingSettings;
            Subscriptions = subscriptions;
            SubscriptionsShop = subscriptionsShop;
        
            #region Precalculated 
            // Bot teams are keyed by Name. ToDictionary throws ArgumentException if two bot teams
            // share a Name. With no bot teams the collection is empty.
            BotsDropTeams = new DropTeamsCollection(
                predefinedDropTeams.Values
                    .Where(predefinedDropTeam => predefinedDropTeam.UsedForBots)
                    .ToDictionary(
                        predefinedDropTeam => predefinedDropTeam.Name,
                        predefinedDropTeam => predefinedDropTeam));

            #endregion
            
            // Parsed here from source, so every instance parses offers, separately from the
            // loaders called in CreateFrom.
            Offers = OffersConfigParser.Parse(source);
        }
        
        /// <summary>
        /// Leagues are optional: without the leagues blueprint the result is None; otherwise the
        /// LeaguesData DTO from that blueprint becomes a LeaguesConfig built with the shared
        /// rewards.
        /// </summary>
        private static Maybe<LeaguesConfig> CreateLeaguesConfig(GameConfig source,RewardsCollection rewards)
        {
            if(!source.Blueprints.FindById(LeaguesConfigKeys.LeaguesBlueprintId).TryGet(out var blueprint))
                return Maybe<LeaguesConfig>.None;
            
            return Maybe.Some(LeaguesConfig.CreateFrom(
                blueprint.GetDto<LeaguesConfigDto>(LeaguesConfigKeys.LeaguesData),
                rewards
                ));
        }
    }
}
