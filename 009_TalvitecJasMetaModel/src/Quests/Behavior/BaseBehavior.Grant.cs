using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
    public abstract partial class BaseBehavior
    {
        /// <summary>
        /// Grants a free quest into this group under the bag's tag when its grants limit, its
        /// uniqueness group and its grant condition allow it. The quest starts Disabled and is
        /// activated at once if its activate condition already holds.
        /// </summary>
        protected bool TryGrantQuestToPlayer(PlayerQuest quest, Tag bagTag, IScriptEngine scriptEngine,
            IQuestLifecycleContext lifecycleContext, IMetaAnalytics analytics, IQuestAnalyticsReason reason)
        {
            if (quest.State != QuestState.Free)
            {
                return false;
            }
            if (quest.Description.GrantsLimit.TryGet(out var grantsLimit) && quest.GrantsCount >= grantsLimit)
            {
                return false;
            }
            if (QuestsCollection.UniquenessLock.IsLocked(quest.Description))
            {
                return false;
            }
            if (!scriptEngine.EvalExpressionAsBool(quest.Description.GrantCondition, lifecycleContext))
            {
                return false;
            }

            quest.GrantToPlayer(GroupDescription.Id, QuestType, bagTag, grantInActiveState: false, analytics, reason);
            QuestsCollection.UniquenessLock.EnterLock(quest.Description);
            quest.TryActivate(scriptEngine, lifecycleContext);
            return true;
        }
    }
}
