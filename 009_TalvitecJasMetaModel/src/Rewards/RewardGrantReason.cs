/*
 * Pairs a currency-move reason with a faction-exp reason, so one object can be passed both to
 * wallet puts and to exp grants. Each interface forwards its analytics attributes to its own half.
 * Fixed reasons are shared static instances. Reasons that carry an id are built fresh by factory
 * methods, and sources that give no exp are paired with the void exp reason.
 */
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardGrantReason : ICurrencyMoveReason, IFactionGrantExpReason
    {
        public static readonly RewardGrantReason Cheat = 
            new RewardGrantReason(
                CurrencyMoveReason.Generic("cheat", "cheat", Maybe<string>.None),
                FactionCheatGrantExpReason.Instance);
        
        /// <summary>
        /// This field must stay above Progression. Static initializers run in text order, so moving
        /// it below would build Progression with a null currency reason.
        /// </summary>
        private static readonly ICurrencyMoveReason AccountProgressionReason =
            CurrencyMoveReason.Generic("account_progression", "reward", Maybe<string>.None);
        
        public static readonly RewardGrantReason Progression = 
            new RewardGrantReason(AccountProgressionReason, 
                FactionBalanceGrantExpReason.Instance);
        
        public static readonly RewardGrantReason Game = 
            new RewardGrantReason(
                CurrencyMoveReason.Generic("game", "game", Maybe<string>.None),
                FactionGameGrantExpReason.Instance);

        /// <summary>
        /// Builds a new pair on each call and carries the quest id and type into both halves.
        /// </summary>
        public static RewardGrantReason Quest(string questId, QuestType questType) =>
            new RewardGrantReason(
                CurrencyMoveReason.Quest(questId, questType),
                new FactionQuestGrantExpReason(questId, questType));
        
        /// <summary>
        /// Currency packs, purchases, the weekly calendar and the loot box shop all pair with
        /// FactionVoidGrantExpReason.
        /// </summary>
        public static RewardGrantReason CurrencyPack(string packId) =>
            new RewardGrantReason(
                CurrencyMoveReason.CurrencyPack(packId),
                FactionVoidGrantExpReason.Instance);
        
        public static RewardGrantReason Iap(string productId) =>
            new RewardGrantReason(
                CurrencyMoveReason.Iap(productId),
                FactionVoidGrantExpReason.Instance);
        
        /// <summary>
        /// The day is passed as its decimal text, so day 3 gives the string "3".
        /// </summary>
        public static RewardGrantReason WeeklyCalendar(int day) =>
            new RewardGrantReason(
                CurrencyMoveReason.Generic("weekly_calendar", day.ToString(), Maybe<string>.None),
                FactionVoidGrantExpReason.Instance);
        
        public static RewardGrantReason LootBoxShop(string slotId) =>
            new RewardGrantReason(
                CurrencyMoveReason.Generic("loot_box_shop", slotId, Maybe<string>.None),
                FactionVoidGrantExpReason.Instance);

        private readonly ICurrencyMoveReason _currencyMoveReason;
        private readonly IFactionGrantExpReason _factionGrantExpReason;

        public RewardGrantReason(ICurrencyMoveReason currencyMoveReason, 
            IFactionGrantExpReason factionGrantExpReason)
        {
            _currencyMoveReason = currencyMoveReason;
            _factionGrantExpReason = factionGrantExpReason;
        }

        /// <summary>
        /// Explicit implementations let both interfaces keep a FillAnalyticsEventAttrs(Bundle) with
        /// the same signature, and each is routed to its own wrapped reason.
        /// </summary>
        void ICurrencyMoveReason.FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            _currencyMoveReason.FillAnalyticsEventAttrs(eventAttr);
        }
        
        void IFactionGrantExpReason.FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            _factionGrantExpReason.FillAnalyticsEventAttrs(eventAttr);
        }
    }
}
