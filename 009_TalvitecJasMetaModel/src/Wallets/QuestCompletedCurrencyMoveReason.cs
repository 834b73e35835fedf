/*
 * Describes a currency move caused by a finished quest. It tags the analytics event with the quest
 * id, the fixed category "quest" and the quest type's name in lower case as subcategory.
 */
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class QuestCompletedCurrencyMoveReason : ICurrencyMoveReason
    {
        private readonly string _questId;
        private readonly QuestType _questType;

        public QuestCompletedCurrencyMoveReason(string questId, QuestType questType)
        {
            _questId = questId;
            _questType = questType;
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[CurrencyMoveReason.Keys.ItemId] = _questId;
            eventAttr[CurrencyMoveReason.Keys.Category] = "quest";
            eventAttr[CurrencyMoveReason.Keys.SubCategory] = _questType.ToString().ToLower();
        }
    }
}
