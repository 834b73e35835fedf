/*
 * Fills the view model of a faction progress panel: current and total progress texts, a progress
 * fraction, a new-progress range, a level text and a list of next-level rewards. CustomInit
 * registers these components and loads the progression view description asset from the resource
 * context given to the constructor. The setters only write values. SetNextLevelRewards reads that
 * asset, so it works only after CustomInit, and it uses the injected localization manager to
 * translate reward names.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Services.ResourcesStorageService;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class GuiControllerFactionProgressWidget
        : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Field-injected; only SetNextLevelRewards uses it.
        /// </summary>
        [Inject] private readonly ILocalizationManager _localization;

        private IProgressionViewDescription _progressionViewDescription;
        private ModelComponentText _currentProgress;
        private ModelComponentText _totalProgress;
        private ModelComponentFloat _progress;
        private ModelComponentText _level;
        private ModelComponentMinMax _newProgress;
        private ModelComponentBool _hasNewProgress;
        private ModelComponentDictionaryComponentsContainer _comingRewardsContainer;

        /// <summary>
        /// Context used to load the progression asset; the parameterless constructor passes
        /// "lobbyResourcesContext".
        /// </summary>
        private readonly string _resourceContext;

        public GuiControllerFactionProgressWidget() : this("lobbyResourcesContext")
        {
        }

        public GuiControllerFactionProgressWidget(string resourceContext)
        {
            _resourceContext = resourceContext;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            var prefabModel = Model.ComponentContainer.Value;
            _currentProgress = prefabModel.RegistryComponent("currentProgress", new ModelComponentText());
            _totalProgress = prefabModel.RegistryComponent("totalProgress", new ModelComponentText());
            _progress = prefabModel.Float("progress");
            _newProgress = prefabModel.Registry<ModelComponentMinMax>("newProgress");
            _hasNewProgress = prefabModel.Bool("hasNewProgress");
            _level = prefabModel.RegistryComponent("level", new ModelComponentText());
            _comingRewardsContainer = prefabModel.RegistryComponent(
                "comingRewardsContainer",
                new ModelComponentDictionaryComponentsContainer());

            // The handler's Value is read at once, so the asset is in hand for every later
            // SetNextLevelRewards call.
            var progressionViewDescriptionHandler =
                ResourcesAggregator.GetAsset<IProgressionViewDescription>(
                    "progressions/account_progression_reward_config",
                    _resourceContext);
            _progressionViewDescription = progressionViewDescriptionHandler.Value;
        }

        /// <summary>
        /// Writes both counts as plain integer text and stores progress exactly as passed. The
        /// fraction is not derived from the counts: 30 and 120 are shown as given, next to whatever
        /// fraction the caller supplies.
        /// </summary>
        public void SetProgress(int currentProgress, int totalProgress, float progress)
        {
            _currentProgress.Text.Value = currentProgress.ToString();
            _totalProgress.Text.Value = totalProgress.ToString();
            _progress.Value.Value = progress;
        }

        /// <summary>
        /// Turns on hasNewProgress and stores the range from currentProgress to newProgress in the
        /// min/max component.
        /// </summary>
        public void SetNewProgress(float currentProgress, float newProgress)
        {
            _hasNewProgress.Value.Value = true;
            _newProgress.Min.Value = currentProgress;
            _newProgress.Max.Value = newProgress;
        }

        public void SetLevel(int level)
        {
            _level.Text.Value = level.ToString();
        }

        /// <summary>
        /// Flattens every entry of every group into its reward thing, then rebuilds the reward
        /// dictionary from scratch. Each thing's name and image are looked up through the view
        /// description, passing both the whole container and the thing. The name is translated for
        /// display, and each entry is stored under a key that is unique within this call.
        /// </summary>
        public void SetNextLevelRewards(RewardsContainer rewards)
        {
            var rewardThings = rewards.Groups
                .SelectMany(group => group.Entries)
                .Select(entry => entry.Thing);

            _comingRewardsContainer.Model.Clear();

            foreach (var reward in rewardThings)
            {
                var model = new ModelsComponentContainer();

                var icon = model.RegistryComponent("icon", new ModelComponentImage());
                var description = model.RegistryComponent("description", new ModelComponentText());

                var descriptionParticles = _progressionViewDescription.GetViewDescriptionParam<ViewTextComponent>(
                    "name", rewards, reward);

                var image = _progressionViewDescription.GetViewDescriptionParam<ViewImageComponent>(
                    "image", rewards, reward);

                icon.Img.Value = image.Image;

                description.Text.Value = _localization.GetTranslate(descriptionParticles.Text);

                // Each reward is keyed by its untranslated name key, not by the translated text,
                // with a numeric suffix when that key repeats.
                var key = descriptionParticles.Text;
                // Worked example: three rewards whose name key is "X" get the keys "X", "X_1" and
                // "X_2". For the third one, "X" and "X_1" are already taken, so the loop stops at
                // i = 2.
                for (var i = 1; _comingRewardsContainer.Model.ContainsKey(key); i++)
                {
                    key = descriptionParticles.Text + "_" + i;
                }

                _comingRewardsContainer.Model.Add(key, model);
            }
        }
    }
}
