/*
 * Fills the detail panel for one progression level with its rewards. `CustomInit` loads a reward
 * view-description asset and registers the "items" and "level" models; `Sync` must run after that.
 * `Sync` clears earlier items and then rebuilds them from a rewards container. The layout depends
 * on how many reward groups there are: the first entry of group 0 always becomes a large main
 * reward, and a second group becomes a second main reward. With three or more groups, every entry
 * of groups 1 and up is flattened into a single list widget. Titles, descriptions and images are
 * looked up per reward thing in the loaded asset, and text is translated through the localization
 * manager.
 */
#region

using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Zenject;

#endregion

namespace Talvitec.Jas.Client.UI.Progression
{
    public class GuiControllerProgressionDetailRewardsComponent : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
#region Static Fields and Constants

        /// <summary>
        /// Prefab paths for a main reward, chosen by tab id; any tab passed to `Sync` must be one
        /// of these four keys.
        /// </summary>
        private static readonly Dictionary<string, string> MainRewardFactionItems = new Dictionary<string, string>
        {
            {"account", "UI/Progression/Detail/DetailMainReward_Account"}, {ProgressionConstants.Tabs.Bastion, "UI/Progression/Detail/DetailMainReward_Bastion"},
            {ProgressionConstants.Tabs.Hermit, "UI/Progression/Detail/DetailMainReward_Hermit"}, {ProgressionConstants.Tabs.Empyreal, "UI/Progression/Detail/DetailMainReward_Empyreal"}
        };

        /// <summary>
        /// Prefab paths for one item in the reward list, chosen by tab id in the same way.
        /// </summary>
        private static readonly Dictionary<string, string> RewardListFactionItems = new Dictionary<string, string>
        {
            {"account", "UI/Progression/Detail/Item_Account"}, {ProgressionConstants.Tabs.Bastion, "UI/Progression/Detail/Item_Bastion"},
            {ProgressionConstants.Tabs.Hermit, "UI/Progression/Detail/Item_Hermit"}, {ProgressionConstants.Tabs.Empyreal, "UI/Progression/Detail/Item_Empyreal"}
        };

#endregion

#region Private Fields

        [Inject] private readonly ILocalizationManager _localizationManager;

        private IProgressionViewDescription _progressionViewDescription;

        private ModelComponentDictionaryComponentsContainer _rewardItems;

        private ModelComponentText _levelComponent;

#endregion

#region Public Methods

        public void Sync(string tab, RewardsContainer rewardsContainer, int level, bool received)
        {
            // Shown as the other screens show levels (LevelView: one above the entry's level).
            _levelComponent.Text.Value = (level + 1).ToString();

            // Each `Sync` rebuilds from an empty set rather than adding to the entries of the
            // previous level.
            RemoveAllRewards();

            var mainGroup = rewardsContainer.Groups[0];
            // Only `Entries[0]` of the group is shown; other entries of group 0 are not displayed.
            CreateMainRewardContainer(tab, "0", rewardsContainer, mainGroup, received);

            if (rewardsContainer.Groups.Count == 1)
            {
                return;
            }

            // Exactly two groups yield "mainReward_0" and "mainReward_1". Three or more yield
            // "mainReward_0" plus one "rewardList" built from every group after the first.
            if (rewardsContainer.Groups.Count == 2)
            {
                var additionalGroup = rewardsContainer.Groups[1];
                CreateMainRewardContainer(tab, "1", rewardsContainer, additionalGroup, received);
            }
            else
            {
                CreateRewardListContainer(tab, rewardsContainer, received);
            }
        }

#endregion

#region Private Methods

        private void RemoveAllRewards()
        {
            _rewardItems.Model.Clear();
        }

        private void CreateMainRewardContainer(string tab, string id, RewardsContainer rewardsContainer, RewardsGroup rewardsGroup, bool received)
        {
            // Uses the group's first entry only; that entry's thing selects the text and image in
            // the view description.
            var entry = rewardsGroup.Entries[0];
            var container = new ModelsComponentContainer();

            var itemName = container.RegistryComponent("title", new ModelComponentText());
            var name = _progressionViewDescription.GetViewDescriptionParam<ViewTextComponent>("shortDescription", rewardsContainer, entry.Thing);
            itemName.Text.Value = _localizationManager.GetTranslate(name.Text);

            container.RegistryComponent("received", new ModelComponentBool()).Value.Value = received;

            var itemDescription = container.RegistryComponent("description", new ModelComponentText());
            var description = _progressionViewDescription.GetViewDescriptionParam<ViewTextComponent>("longDescription", rewardsContainer, entry.Thing);
            itemDescription.Text.Value = _localizationManager.GetTranslate(description.Text);

            var itemImage = container.RegistryComponent("image", new ModelComponentImage());
            var image = _progressionViewDescription.GetViewDescriptionParam<ViewImageComponent>("image", rewardsContainer, entry.Thing);
            itemImage.Img.Value = image.Image;

            container.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = MainRewardFactionItems[tab];

            // The key is "mainReward_0" or "mainReward_1", depending on the id passed by `Sync`.
            _rewardItems.Model.Add($"mainReward_{id}", container);
        }

        /// <summary>
        /// Flattens groups 1 and up into one list with keys "0", "1", and so on. For example,
        /// groups 1 and 2 holding 2 and 3 entries produce keys "0" to "4", in group order and then
        /// entry order.
        /// </summary>
        private void CreateRewardListContainer(string tab, RewardsContainer rewardsContainer, bool received)
        {
            var container = new ModelsComponentContainer();
            container.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = GuiMap.Widgets.AccountProgressions.DetailRewardList.PathToPrefab;

            var itemsComponents = container.RegistryComponent("items", new ModelComponentDictionaryComponentsContainer());
            var idx = 0;

            for (var groupIdx = 1; groupIdx < rewardsContainer.Groups.Count; groupIdx++)
            {
                foreach (var entry in rewardsContainer.Groups[groupIdx].Entries)
                {
                    var itemContainer = new ModelsComponentContainer();
                    var itemImage = itemContainer.RegistryComponent("image", new ModelComponentImage());
                    var image = _progressionViewDescription.GetViewDescriptionParam<ViewImageComponent>("image", rewardsContainer, entry.Thing);
                    itemImage.Img.Value = image.Image;

                    // The same `received` flag is applied to every item of the level.
                    itemContainer.RegistryComponent("received", new ModelComponentBool()).Value.Value = received;
                    itemContainer.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = RewardListFactionItems[tab];
                    itemsComponents.Model.Add(idx.ToString(), itemContainer);
                    idx++;
                }
            }

            _rewardItems.Model.Add("rewardList", container);
        }
#endregion

        protected override void CustomInit()
        {
            base.CustomInit();

            // The asset is read once at init and reused by every later `Sync`.
            var handle = ResourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", "lobbyResourcesContext");

            _progressionViewDescription = handle.Value;

            // These two models are populated by `Sync`, so calling `Sync` before init fails on
            // null fields.
            _rewardItems = Model.ComponentContainer.Value.RegistryComponent("items", new ModelComponentDictionaryComponentsContainer());
            _levelComponent = Model.ComponentContainer.Value.RegistryComponent("level", new ModelComponentText());
        }
    }
}
