/*
 * Turns game model objects into display text by building translation keys and looking them up
 * through ILocalizationManager. Most methods put an id, code or enum name into a fixed key pattern
 * and call GetTranslate, and some pass format arguments. The Faction overloads convert to
 * FactionType first, so both overloads share one key. LocalizableText is resolved by translating
 * each argument where possible before the key is formatted. A few switches cover only listed enum
 * values and throw for any other, while WeaponClass.Unknown yields an empty string without a
 * lookup.
 */
using Talvitec.Jas.Client.UI.AbilityDescriptions;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using System;
using System.Linq;

namespace Talvitec.Jas.Client.Core.Localizations
{
    public static class LocalizationExtensions
    {
        private static readonly ILog Log = LogManager.CreateLog(nameof(LocalizationExtensions));

        public static string GetMapName(this ILocalizationManager manager, string mapName) =>
            manager.GetTranslate($"map_{mapName}");

        public static string GetGameModeName(this ILocalizationManager manager, GameMode mode) =>
            manager.GetTranslate($"mode_{mode.Code}");

        /// <summary>
        /// The enum name is lowercased before the key is built, unlike GetWeaponClass and
        /// GetCharacterGamePlayTypeTranslate, which use the enum name as written.
        /// </summary>
        public static string GetFactionName(this ILocalizationManager manager, FactionType type) =>
            manager.GetTranslate($"faction_{type.ToString().ToLower()}");

        public static string GetFactionName(this ILocalizationManager manager, Faction faction) =>
            manager.GetFactionName(faction.ToFactionType());

        public static string GetFactionShortDescription(this ILocalizationManager manager, FactionType type) =>
            manager.GetTranslate($"faction_{type.ToString().ToLower()}_short_description");

        public static string GetFactionShortDescription(this ILocalizationManager manager, Faction faction) =>
            manager.GetFactionShortDescription(faction.ToFactionType());

        public static string GetCharacterName(this ILocalizationManager manager, CharacterDescription description) =>
            manager.GetCharacterName(description.Id.Value);

        public static string GetCharacterName(this ILocalizationManager manager, string id) =>
            manager.GetTranslate($"character_name_{id}");

        public static string GetWeaponName(this ILocalizationManager manager, WeaponDescription description) =>
            manager.GetTranslate($"weapon_name_{description.Id.Value}");

        /// <summary>
        /// Unknown short-circuits to an empty string, so no lookup is made for it; every other
        /// value puts its enum name into the key unchanged.
        /// </summary>
        public static string GetWeaponClass(this ILocalizationManager manager, WeaponClass weaponClass) =>
            weaponClass switch
            {
                WeaponClass.Unknown => string.Empty,
                _ => manager.GetTranslate($"weapon_class_{weaponClass}"),
            };

        public static string GetCharacterGamePlayTypeTranslate(this ILocalizationManager manager,
            GameplayType gameplayType) =>
            manager.GetTranslate($"gameplay_type_{gameplayType}");

        public static string GetQuestDescription(this ILocalizationManager manager, PlayerQuest model) =>
            manager.GetLocalizableText(model.Description.Text);

        public static string GetLocalizableText(this ILocalizationManager manager, LocalizableText text)
        {
            try
            {
                // Each argument is itself tried as a key: a translatable argument is replaced by
                // its translation, and any other is passed through verbatim as a format argument.
                var localizations = text.LocArgs
                    .Select(arg => manager.TryTranslate(arg, out var argTranslation) ? argTranslation : arg)
                    .ToArray();

                return manager.GetTranslate(text.LocKey, localizations);
            }
            catch (Exception e)
            {
                // Any exception while translating or formatting is logged with the key and joined
                // arguments, and the raw LocKey is returned instead of the exception propagating.
                Log.Error(
                    $"Can't properly format LocalizableText. Key: {text.LocKey}, Args: {string.Join(",", text.LocArgs)}", e);
                return text.LocKey;
            }
        }

        public static string GetCurrencyName(this ILocalizationManager manager, Currency currency) =>
            manager.GetTranslate($"currency_{currency.Name}");

        /// <summary>
        /// The currency's own translated name is the format argument of the shared not-enough
        /// message.
        /// </summary>
        public static string GetNotEnoughCurrencyText(this ILocalizationManager manager, Currency currency) =>
            manager.GetTranslate("item_to_purchase_pop_up_not_enough_currency", manager.GetCurrencyName(currency));

        public static string GetTokenName(this ILocalizationManager manager, Currency currency) =>
            manager.GetTranslate($"tokens_{currency.Name}_name");

        /// <summary>
        /// Picks the largest nonzero unit among days, hours and minutes by the TimeSpan components,
        /// then passes the total in that unit through CeilToInt. For 1 h 30 min, Days is 0 and
        /// Hours is 1, so timer_h gets TotalHours 1.5. For 40 s every component check fails, so
        /// timer_s gets 40. Zero and negative spans also fall through to timer_s.
        /// </summary>
        public static string GetTimerText(this ILocalizationManager manager, TimeSpan timespan)
        {
            if (timespan.Days > 0)
            {
                return manager.GetTranslate("timer_d", timespan.TotalDays.CeilToInt());
            }

            if (timespan.Hours > 0)
            {
                return manager.GetTranslate("timer_h", timespan.TotalHours.CeilToInt());
            }

            if (timespan.Minutes > 0)
            {
                return manager.GetTranslate("timer_m", timespan.TotalMinutes.CeilToInt());
            }

            return manager.GetTranslate("timer_s", timespan.TotalSeconds.CeilToInt());
        }

        public static string GetLootBoxName(this ILocalizationManager manager, PlayerLootBoxShopSlot slot) =>
            manager.GetTranslate($"loot_box_{slot.Id}_name");

        public static string GetCalendarName(this ILocalizationManager manager, PlayerWeeklyCalendar calendar) =>
            manager.GetTranslate(GetCalendarNameKey(calendar));

        public static string GetSubscriptionName(this ILocalizationManager manager, SubscriptionDescription description) =>
            manager.GetTranslate($"{description.Id}_name");
        
        /// <summary>
        /// This is not an extension method, so the key can be built without a manager;
        /// GetCalendarName uses it, so both produce the same key.
        /// </summary>
        public static string GetCalendarNameKey(PlayerWeeklyCalendar calendar) =>
            $"calendar_name_{calendar.Id}";

        /// <summary>
        /// Only Unique (the main tab), Daily and Weekly have tab keys. Any other quest type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetQuestGroupName(this ILocalizationManager manager, PlayerQuestGroup questGroup)
        {
            var key = questGroup.QuestType switch
            {
                QuestType.Unique => "quests_window_main_tab",
                QuestType.Daily => "quests_window_daily_tab",
                QuestType.Weekly => "quests_window_weekly_tab",
                _ => throw new ArgumentOutOfRangeException()
            };

            return manager.GetTranslate(key);
        }

        public static string GetAbilityType(this ILocalizationManager manager, AbilityType type)
        {
            // Only Active and Passive map to labels; any other value throws with the parameter
            // name and value.
            var localizationKey = type switch
            {
                AbilityType.Active => "hangar_character_active_ability_label",
                AbilityType.Passive => "hangar_character_passive_ability_label",
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };

            return manager.GetTranslate(localizationKey);
        }
    }
}
