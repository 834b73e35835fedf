/*
 * Behavior for groups without a schedule: it never reports a next generation time, treats quests
 * as unique, returns claimed quests to the pool and offers no re-rolls.
 */
using System;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
    public partial class TriggeredBehavior : BaseBehavior
    {
        public TriggeredBehavior(QuestGroupDescription groupDescription, QuestsCollection questsCollection,
            LazyBundle backedBundle) : base(groupDescription, questsCollection, backedBundle)
        {
        }

        public override Maybe<DateTime> NextGeneration(DateTime now)
        {
            return Maybe<DateTime>.None;
        }

        public override bool ReturnClaimedQuestToPool => true;

        public override QuestType QuestType => QuestType.Unique;

        public override Maybe<ReRollsUsage> ReRollsUsage => Maybe<ReRollsUsage>.None;

        public override void ReRoll(PlayerQuest quest, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, IMetaAnalytics analytics)
        {
            // Callers must check that ReRollsUsage is None and not call this method.
            throw new InvalidOperationException("Quests re-roll in groups without schedule is not supported");
        }
    }
}
