using System;
using Talvitec.Jas.Meta.Model.Quests.Counter;

namespace Talvitec.Jas.Meta.Model.Quests {
    public partial class PlayerQuest {
        /// <summary>
        /// Sum adds the change to the counter; Max keeps the larger of the two, so the counter
        /// holds the best single result. A quest without an accumulate type sums.
        /// </summary>
        int ApplyCounterChange(int oldValue, int deltaValue) {
            switch (Description.CounterAccumulateType.GetOrElse(CounterAccumulateType.Sum)) {
                case CounterAccumulateType.Max:
                    return Math.Max(oldValue, deltaValue);
                default:
                    return oldValue + deltaValue;
            }
        }
    }
}
