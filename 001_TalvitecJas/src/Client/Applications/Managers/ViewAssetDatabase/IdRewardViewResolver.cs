/*
 * Resolver that finds view components by the reward container's Id. It looks the Id up in a
 * serialized map to get a ViewDescriptionEntity, then looks up the component by name in that
 * entity's map. A null container, an unknown Id or a missing component name gives false with a
 * default result. The reward item argument is not used.
 */
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class IdRewardViewResolver : ViewRewardResolver
    {
        [SerializeField]
        private SerializableDictionary<string, ViewDescriptionEntity> rewards;


        public override bool TryGet<T>(string componentName, RewardsContainer rewardsContainer,
            IRewardThing rewardItem, out T result)
        {
            if (rewardsContainer is null)
            {
                result = default;
                return false;
            }

            if (!rewards.TryGetValue(rewardsContainer.Id, out ViewDescriptionEntity entity))
            {
                result = default;
                return false;
            }

            if (!entity.Components.TryGetValue(componentName, out ViewDescriptionComponent component))
            {
                result = default;
                return false;
            }

            // The cast throws InvalidCastException if the stored component is not a T.
            result = (T) component;

            return true;
        }
    }
}
