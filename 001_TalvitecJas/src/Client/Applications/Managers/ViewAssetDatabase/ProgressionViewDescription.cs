/*
 * Asset that finds a named view component for a reward by asking an ordered list of
 * ViewRewardResolver instances in turn and taking the first hit. The Get methods wrap the TryGet
 * methods and throw when nothing resolves. The ForContainer variants first ask the list's first
 * IdRewardViewResolver, cached after the first call, and then fall back to the whole list unless
 * withoutFallback is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Rewards;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ProgressionViewDescription : ScriptableObject, IProgressionViewDescription
    {
        [SerializeField]
        private List<ViewRewardResolver> waterfall;
        
        /// <summary>
        /// Not serialized; filled on the first ForContainer call and reused after that.
        /// </summary>
        private ViewRewardResolver _containerRewardResolver;
        
        public T GetViewDescriptionParam<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem) where T : ViewDescriptionComponent
        {
            if (this.TryGetViewDescriptionParam<T>(componentName, rewardsContainer, rewardItem,
                out T result))
                return result;
            
            // The message is built with rewardItem.GetType(), which needs rewardItem to be
            // non-null.
            throw new Exception(
                $"{this}. Can't resolve componentName: {componentName}, reward container: {rewardsContainer}. RewardThing: {rewardItem.GetType()}");
        }
        
        public bool TryGetViewDescriptionParam<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem, out T result) where T : ViewDescriptionComponent
        {
            // List order sets priority. For example, with [IdRewardViewResolver,
            // RewardTypeViewResolver, PersistentViewResolver], an entry for the specific container
            // wins over an entry for the reward type, which wins over the persistent default.
            foreach (var resolver in waterfall)
            {
                if (!resolver.TryGet(componentName, rewardsContainer, rewardItem, out result))
                    continue;

                return true;
            }

            result = default;
            return false;
        }
        
        public T GetViewDescriptionParamForContainer<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem) where T : ViewDescriptionComponent
        {
            if (this.TryGetViewDescriptionParamForContainer<T>(componentName, rewardsContainer, rewardItem,
                out T result))
                return result;
            
            throw new Exception(
                $"{this}. Can't resolve componentName: {componentName}, reward container: {rewardsContainer}. RewardThing: {rewardItem.GetType()}");
        }

        public bool TryGetViewDescriptionParamForContainer<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem, out T result, bool withoutFallback = false) where T : ViewDescriptionComponent
        {
            if (_containerRewardResolver == null)
            {
                // First throws InvalidOperationException if the list holds no
                // IdRewardViewResolver. If the list holds several, only the earliest is used.
                _containerRewardResolver = waterfall.First(resolver => resolver is IdRewardViewResolver);
            }

            if (_containerRewardResolver.TryGet(componentName, rewardsContainer, rewardItem, out result))
                return true;
            
            // With withoutFallback set to true, a miss on the container returns false. Otherwise
            // the whole list is searched, which asks the Id resolver a second time.
            return !withoutFallback && this.TryGetViewDescriptionParam(componentName, rewardsContainer, rewardItem, out result);
        }
    }
}
