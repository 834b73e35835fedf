/*
 * Tracks one player's copy of a quest as a state machine whose persistent data all lives in a
 * lazily backed bundle. A quest is granted from Free into Active or Disabled. A Disabled quest
 * becomes Active through its activate condition. An Active quest reaches CanCollect by counter
 * progress or forced completion, and claiming moves it to Free, Active again or Collected.
 * ReturnToPool sends it back to Free. The State setter does the side work of each transition, and
 * every public transition method checks the current state and throws InvalidOperationException on
 * a disallowed move.
 */
using System;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Counter;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Jas.Meta.Model.Quests {
    public partial class PlayerQuest {
        public readonly QuestDescription Description;

        /// <summary>
        /// Holds state, counters, group id and bag tag under Keys.Player.Quest keys, so every
        /// property reads and writes through it rather than keeping fields.
        /// </summary>
        readonly LazyBundle _backedBundle;

        public PlayerQuest(QuestDescription description, LazyBundle backedBundle) {
            Description = description;
            _backedBundle = backedBundle;
        }

        public string Id {
            get { return Description.Id; }
        }

        /// <summary>
        /// None while the quest is Free, because the State setter removes this key on every return
        /// to Free.
        /// </summary>
        public Maybe<string> GroupId {
            get { return _backedBundle.FindAsString(Keys.Player.Quest.GroupId); }
        }

        internal Maybe<Tag> BagTag {
            get {
                Tag bagTag;
                if (!_backedBundle.TryGetAsTag(Keys.Player.Quest.BagTag, out bagTag)) {
                    return Maybe<Tag>.None;
                }

                return Maybe.Some(bagTag);
            }
        }

        public QuestState State {
            // A bundle with no stored state reads as Free, so a fresh bundle is an ungranted
            // quest.
            get { return (QuestState)_backedBundle.GetAsInt(Keys.Player.Quest.State, (int)QuestState.Free); }
            // Writing Free drops the counter, group and bag, but keeps GrantsCount and
            // CompletesCount across pooling. Writing CanCollect pins the counter to the target and
            // counts one completion: with target 10, a quest completed at 12 stores 10.
            private set {
                _backedBundle[Keys.Player.Quest.State] = (int)value;
                
                if (value == QuestState.Free) {
                    _backedBundle.Remove(Keys.Player.Quest.CurrentCounterValue);
                    _backedBundle.Remove(Keys.Player.Quest.GroupId);
                    _backedBundle.Remove(Keys.Player.Quest.BagTag);
                } else if (value == QuestState.CanCollect) {
                    CounterValue = Description.CounterTarget;
                    CompletesCount++;
                }
            }
        }

        public int GrantsCount {
            get { return _backedBundle.GetAsInt(Keys.Player.Quest.GrantsCount, 0); }
            private set { _backedBundle[Keys.Player.Quest.GrantsCount] = value; }
        }

        public int CounterValue {
            get { return _backedBundle.GetAsInt(Keys.Player.Quest.CurrentCounterValue, 0); }
            private set { _backedBundle[Keys.Player.Quest.CurrentCounterValue] = value; }
        }

        public float Progress {
            // Ratio of counter to target, e.g. 3 of 10 gives 0.3; it reaches 1 once the quest is
            // CanCollect.
            get { return (float) CounterValue / Description.CounterTarget; }
        }

        public int CompletesCount {
            get { return _backedBundle.GetAsInt(Keys.Player.Quest.CompletesCount, 0); }
            private set { _backedBundle[Keys.Player.Quest.CompletesCount] = value; }
        }

        /// <summary>
        /// Allowed only from Free. Group id and bag tag are written after the state changes, and
        /// the new state is never Free, so the setter does not remove them again; GrantsCount grows
        /// once per grant.
        /// </summary>
        public void GrantToPlayer(string questGroupId, QuestType questType, Tag bagTag, bool grantInActiveState, IMetaAnalytics analytics, IQuestAnalyticsReason reason) {
            QuestState currentState = State;
            QuestState newState = grantInActiveState ? QuestState.Active : QuestState.Disabled;
            if (currentState != QuestState.Free) {
                ThrowInvalidTransition(currentState, newState);
            }

            State = newState;
            GrantsCount++;

            _backedBundle[Keys.Player.Quest.GroupId] = questGroupId;
            _backedBundle[Keys.Player.Quest.BagTag] = bagTag;

            analytics.TrackQuest(Id, questType, reason);
        }

        public void ReturnToPool() {
            QuestState currentState = State;
            // Free and CanCollect quests cannot be pooled, so a finished quest must be claimed
            // first. Active, Disabled and Collected quests can be pooled.
            if (currentState == QuestState.Free || currentState == QuestState.CanCollect) {
                ThrowInvalidTransition(currentState, QuestState.Free);
            }

            State = QuestState.Free;
        }

        /// <summary>
        /// Only Disabled quests may activate; TryActivate is the conditional, non-throwing path to
        /// this call.
        /// </summary>
        public void Activate() {
            QuestState currentState = State;
            if (currentState != QuestState.Disabled) {
                ThrowInvalidTransition(currentState, QuestState.Active);
            }

            State = QuestState.Active;
        }

        /// <summary>
        /// Forces completion of an Active quest whatever its counter is; the CanCollect setter then
        /// raises the counter to the target.
        /// </summary>
        public void Complete(PlayerSessionData sessionData, QuestType questType, IMetaAnalytics analytics) {
            QuestState currentState = State;
            if (currentState != QuestState.Active) {
                ThrowInvalidTransition(currentState, QuestState.CanCollect);
            }

            State = QuestState.CanCollect;
            sessionData.SetQuestTrigger(QuestTrigger.QuestCompleted);
            analytics.TrackQuest(Id, questType, QuestAnalyticsReason.Complete);
        }

        /// <summary>
        /// Non-Active quests are ignored without error. The script yields a delta that
        /// ApplyCounterChange combines with the old value, and an unchanged result returns with no
        /// writes or analytics. With target 5, a new value of 4 is stored, while 7 switches to
        /// CanCollect and stores 5.
        /// </summary>
        public void UpdateProgress(IScriptEngine scriptEngine, IQuestCounterContext counterContext, PlayerSessionData sessionData, QuestType questType, IMetaAnalytics analytics) {
            if (State != QuestState.Active) {
                return;
            }

            int oldValue = CounterValue;
            int deltaValue = scriptEngine.EvalExpressionAsInt(Description.CounterSource, counterContext);
            int newValue = ApplyCounterChange(oldValue, deltaValue);
            if (oldValue == newValue) {
                return;
            }

            int target = Description.CounterTarget;
            if (newValue < target) {
                CounterValue = newValue;
                return;
            }

            State = QuestState.CanCollect;
            sessionData.SetQuestTrigger(QuestTrigger.QuestCompleted);
            analytics.TrackQuest(Id, questType, QuestAnalyticsReason.Complete);
        }

        /// <summary>
        /// Rewards are granted before the state changes, so if granting throws the quest stays
        /// CanCollect and can be claimed again. The new state is computed before the check only so
        /// the error message can name it.
        /// </summary>
        public void ClaimRewards(IRewardsGranter rewardsGranter, bool returnToPool, QuestType questType, IMetaAnalytics analytics) {
            QuestState currentState = State;
            // Free if the group pools claimed quests; otherwise Active when IsUnlimited compares
            // equal to true, so the quest repeats; otherwise Collected.
            QuestState newState = returnToPool ? QuestState.Free :
                Description.IsUnlimited == true ? QuestState.Active : QuestState.Collected;

            if (currentState != QuestState.CanCollect) {
                ThrowInvalidTransition(currentState, newState);
            }

            rewardsGranter.Grant(Description.Rewards);
            
            State = newState;
            // Leaving CanCollect leaves the counter at the target, so a repeating quest must
            // restart from zero here.
            if (newState == QuestState.Active) {
                CounterValue = 0;
            }

            analytics.TrackQuest(Id, questType, QuestAnalyticsReason.Claim);
        }

        /// <summary>
        /// Runs only for Disabled quests and activates when the activate condition, evaluated
        /// against the lifecycle context, is true; otherwise it leaves the quest unchanged.
        /// </summary>
        internal void TryActivate(IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext) {
            if (State != QuestState.Disabled) {
                return;
            }

            ScriptDescriptor condition = Description.ActivateCondition;
            if (scriptEngine.EvalExpressionAsBool(condition, lifecycleContext)) {
                Activate();
            }
        }

        /// <summary>
        /// Always throws; callers rely on this, so no code after their check runs on a bad
        /// transition.
        /// </summary>
        static void ThrowInvalidTransition(QuestState from, QuestState to) {
            throw new InvalidOperationException($"Invalid state transition from {from} to {to}");
        }
    }
}
