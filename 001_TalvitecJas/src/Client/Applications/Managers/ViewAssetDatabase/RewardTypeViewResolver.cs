/*
 * Resolver that chooses a view entity from the concrete type of the reward item. Currency,
 * character, weapon, game mode and slot unlocks each have their own serialized map, keyed by a
 * string taken from the item. Faction experience maps to one fixed entity. The component is then
 * looked up by name in the chosen entity, and the container argument is ignored.
 */
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class RewardTypeViewResolver : ViewRewardResolver
    {
        private static readonly ILog Log = LogManager.CreateLog<RewardTypeViewResolver>();

        [SerializeField] 
        private SerializableDictionary<string, ViewDescriptionEntity> currency; 
        [SerializeField] 
        private SerializableDictionary<string, ViewDescriptionEntity> characterUnlock;
        [SerializeField] 
        private SerializableDictionary<string, ViewDescriptionEntity> weaponUnlock; 
        [SerializeField] 
        private SerializableDictionary<string, ViewDescriptionEntity> gameModeUnlock; 
        [SerializeField] 
        private SerializableDictionary<string, ViewDescriptionEntity> slotUnlock; 
        [SerializeField] 
        private ViewDescriptionEntity exp;
        
        /// <summary>
        /// Type tests run in order and the first match decides. An item of any other type returns
        /// false with a null entity. For example, a RewardThingWeaponUnlock is looked up by its
        /// Id.Value in weaponUnlock only, never in characterUnlock.
        /// </summary>
        private bool TryResolve(IRewardThing rewardItem, out ViewDescriptionEntity viewDescriptionEntity)
        {
            if (rewardItem is RewardThingCurrency createCurrencyRewards)
                return currency.TryGetValue(createCurrencyRewards.Currency.Name, out viewDescriptionEntity);

            if (rewardItem is RewardThingCharacterUnlock createCharacterRewards)
                return characterUnlock.TryGetValue(createCharacterRewards.Id.Value, out viewDescriptionEntity);
            
            if (rewardItem is RewardThingWeaponUnlock createWeaponRewards)
                return weaponUnlock.TryGetValue(createWeaponRewards.Id.Value, out viewDescriptionEntity);
            
            if (rewardItem is RewardThingGameModeUnlock createGameModeRewards)
                return gameModeUnlock.TryGetValue(createGameModeRewards.GameMode.Code, out viewDescriptionEntity);

            if (rewardItem is RewardThingDropTeamSlotUnlock createSlotUnlock)
                return slotUnlock.TryGetValue(createSlotUnlock.Faction.Name, out viewDescriptionEntity);

            // Faction experience needs no key: every such item resolves to the same exp entity,
            // whatever it contains.
            if (rewardItem is RewardThingFactionExp)
            {
                viewDescriptionEntity = exp;
                return true;
            }

            viewDescriptionEntity = null;

            return false;
        }

        public override bool TryGet<T>(string componentName, RewardsContainer rewardsContainer, IRewardThing rewardItem,
            out T result)
        {
            // Setting result first means each early return below leaves it at default.
            result = default;
            
            // A null item cannot match any type test, so it is rejected here, before TryResolve is
            // called.
            if (rewardItem is null)
                return false;
            
            if (!TryResolve(rewardItem, out ViewDescriptionEntity entity))
                return false;

            if (!entity.Components.TryGetValue(componentName, out ViewDescriptionComponent component))
                return false;

            // Throws InvalidCastException when the named component is not a T.
            result = (T) component;

            return true;
        }
    }
}
