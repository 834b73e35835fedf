/*
 * Looks up a view-description component of a requested subtype by component name, either for a
 * reward item or for a whole rewards container, in plain and Try forms.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Rewards;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public interface IProgressionViewDescription
    {
        T GetViewDescriptionParam<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem) where T: ViewDescriptionComponent;
        
        /// <summary>
        /// The Try forms report success through the return value and hand the match back in result.
        /// </summary>
        bool TryGetViewDescriptionParam<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem, out T result) where T : ViewDescriptionComponent;

        /// <summary>
        /// withoutFallback is optional and defaults to false.
        /// </summary>
        bool TryGetViewDescriptionParamForContainer<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem, out T result,
            bool withoutFallback = false)
            where T : ViewDescriptionComponent;

        /// <summary>
        /// The container form lets rewardItem be omitted, in which case it is null.
        /// </summary>
        T GetViewDescriptionParamForContainer<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem = null) where T : ViewDescriptionComponent;
    }
}
