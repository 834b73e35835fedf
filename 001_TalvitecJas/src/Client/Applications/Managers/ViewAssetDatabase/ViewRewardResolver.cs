/*
 * Abstract ScriptableObject asset whose subclasses try to find a view component of type T, by
 * component name, for a reward item.
 */
using UnityEngine;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase {
    public abstract class ViewRewardResolver : ScriptableObject {
        public abstract bool TryGet<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem, out T result)
            where T : ViewDescriptionComponent;
    }
}
