/*
 * Adds extension methods on IGuiManager that open the reward dialog. The container overload wraps
 * a RewardsContainer and its things in a RewardsCollection, then calls the collection overload.
 * That overload creates the dialog with a resource context, loads resources, starts the reward
 * animation and finally applies any header texts from the view options.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Rewards;
using RewardsCollection = Talvitec.Jas.Client.SceneManagement.LevelUpRewards.RewardsCollection;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.RewardPopUps {
    public static class RewardsPopup {
        public static GuiControllerRewardScreen ShowRewardsPopup(this IGuiManager guiManager, RewardsContainer rewards, RewardScreenViewOptions viewOptions, IEnumerable<IRewardThing> things = null) {
            // Falls back to every thing in the container only when things is null. An empty
            // sequence passed in is kept as it is.
            things ??= rewards.GetAllThings();
            return guiManager.ShowRewardsPopup(new RewardsCollection(rewards, things), viewOptions);
        }

        public static GuiControllerRewardScreen ShowRewardsPopup(this IGuiManager guiManager, RewardsCollection rewardsCollection, RewardScreenViewOptions viewOptions) {
            // Uses "commonUiResourceContext" when the options carry no resource context.
            var resourceContext = viewOptions.resourceContext.GetOrElse("commonUiResourceContext");
            var dialog = guiManager.CreateDialog<GuiControllerRewardScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.RewardsScreens.Rewards, ShowDialogOptions.DefaultDialogOption, resourceContext);
            // Called before InitRewards so that the resource context and progression asset are set
            // before the coroutine reaches card setup.
            dialog.LoadResources(resourceContext);
            dialog.InitRewards(rewardsCollection);
            // Runs after InitRewards and replaces the default header and origin texts set in
            // CustomInit, but only for keys the options actually carry.
            SetUpDialogWithOptions(dialog, viewOptions);
            return dialog;
        }

        static void SetUpDialogWithOptions(GuiControllerRewardScreen dialog, RewardScreenViewOptions viewOptions) {
            if (viewOptions.headerLocalizationKey.TryGet(out string headerKey)) {
                dialog.SetHeader(headerKey);
            }
            if (viewOptions.rewardOriginHeaderLocalizationKey.TryGet(out string rewardOriginHeaderKey)) {
                dialog.SetRewardOriginHeader(rewardOriginHeaderKey);
            }
        }
    }
}
