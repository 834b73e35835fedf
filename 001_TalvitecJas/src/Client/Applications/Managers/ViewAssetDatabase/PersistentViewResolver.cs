/*
 * Resolver that always answers from one serialized ViewDescriptionEntity, looking the component up
 * by name and ignoring the container and the reward item. A missing name returns false; a
 * component of the wrong type makes the cast throw.
 */
using Talvitec.Jas.Meta.Model.Rewards;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class PersistentViewResolver : ViewRewardResolver
    {
        [SerializeField]
        private ViewDescriptionEntity entity;

        public override bool TryGet<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem,
            out T result)
        {
            if (!entity.Components.TryGetValue(componentName, out ViewDescriptionComponent component))
            {
                result = default;
                return false;
            }

            result = (T) component;

            return true;
        }
    }
}
