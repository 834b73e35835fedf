/*
 * Drives the after-battle progress panel: during CustomInit it builds one inner faction progress
 * widget and one "is{faction}" flag per faction, and loads the progression view description used
 * to describe rewards. InitFaction fills the matching widget and then sets exactly that faction's
 * flag. SetNextLevelRewards turns each reward into its own model container with icon, amount text,
 * unlock flags and a copy of the current faction flags. It then adds that container to a keyed
 * rewards container. InitFaction should therefore run before SetNextLevelRewards, and both after
 * CustomInit.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    public sealed class GuiControllerAfterBattleProgressWidget : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly Core.Localizations.ILocalizationManager _localization;
        [Inject] private readonly RewardThingCountResolver _countResolver;

        /// <summary>
        /// CreateWidgetFor fills this once for each faction in FactionUtils.AllFactions, so lookups
        /// for any other faction type throw.
        /// </summary>
        private readonly Dictionary<FactionType, GuiControllerFactionProgressWidget> _factionWidgets = new Dictionary<FactionType, GuiControllerFactionProgressWidget>();

        /// <summary>
        /// Bound to root "is{faction}" fields; after SelectFaction exactly one of them is true.
        /// </summary>
        private readonly Dictionary<FactionType, ModelComponentBool> _factionFlags = new Dictionary<FactionType, ModelComponentBool>();

        private IProgressionViewDescription _progressionViewDescription;
        private ModelComponentDictionaryComponentsContainer _nextLevelRewardsContainer;
        private ModelComponentText _expAmount;

        protected override void CustomInit()
        {
            base.CustomInit();

            var componentContainer = Model.ComponentContainer.Value;

            _expAmount = componentContainer.Text("expAmount");
            _nextLevelRewardsContainer = componentContainer.RegistryComponent("nextLevelRewardsContainer", new ModelComponentDictionaryComponentsContainer());

            foreach (var faction in FactionUtils.AllFactions)
            {
                CreateWidgetFor(faction);
            }

            // SetNextLevelRewards reads reward names and images from this description, so rewards
            // can only be set after CustomInit has stored it.
            var request = ResourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config",
                                                                                    "battleResourcesContext");

            _progressionViewDescription = request.Value;
        }

        public void InitFaction(Faction faction, int currentProgress, int totalProgress, float progress, float newProgress, int level)
        {
            var factionType = FactionUtils.ToFactionType(faction);

            // The indexer throws KeyNotFoundException if the converted faction type had no widget
            // created in CustomInit.
            var widget = _factionWidgets[factionType];
            widget.SetLevel(level);
            widget.SetProgress(currentProgress, totalProgress, progress);
            widget.SetNewProgress(progress, newProgress);
            SelectFaction(factionType);
        }

        private void SelectFaction(FactionType currentFaction)
        {
            foreach (var (faction, model) in _factionFlags)
            {
                // Sets the chosen faction's flag to true and all others to false, so the view
                // shows one faction at a time.
                model.Value.Value = faction == currentFaction;
            }
        }

        public void SetNextLevelRewards(RewardsContainer rewards)
        {
            foreach (IRewardThing reward in rewards.GetAllThings())
            {
                var modelContainer = new ModelsComponentContainer();
                var icon = modelContainer.Image("icon");
                var amount = modelContainer.Text("amount");
                var isUnlock = modelContainer.Bool("isUnlock");
                var isWeaponOrCharacter = modelContainer.Bool("isWeaponOrCharacter");

                var name = _progressionViewDescription.GetViewDescriptionParam<ViewTextComponent>("name", rewards, reward);
                var image = _progressionViewDescription.GetViewDescriptionParam<ViewImageComponent>("image", rewards, reward);

                icon.Img.Value = image.Image;
                amount.Text.Value = _countResolver.GetText(reward);
                isUnlock.Value.Value = reward is IUnlockReward;
                isWeaponOrCharacter.Value.Value = reward is RewardThingCharacterUnlock || reward is RewardThingWeaponUnlock;

                // Copies the selection as it stands now; a later SelectFaction call does not
                // update reward entries already added.
                foreach (var faction in FactionUtils.AllFactions)
                {
                    modelContainer.Bool($"is{faction}").Value.Value = _factionFlags[faction].Value.Value;
                }

                // Entries are keyed by the reward's display name text, with a numeric suffix when
                // that key repeats.
                var key = name.Text;
                // Three rewards whose name text is "Gold" get the keys "Gold", "Gold_1" and
                // "Gold_2". Entries left from earlier calls also count, because the container is
                // not cleared here.
                for (var i = 1; _nextLevelRewardsContainer.Model.ContainsKey(key); i++)
                {
                    key = name.Text + "_" + i;
                }

                _nextLevelRewardsContainer.Model.Add(key, modelContainer);
            }
        }

        public void SetExpAmount(int amount)
        {
            _expAmount.Text.Value = amount.ToString();
        }

        private void CreateWidgetFor(FactionType type)
        {
            var controllerFactionProgressWidget = new GuiControllerFactionProgressWidget("battleResourcesContext");
            RegistryInnerController(controllerFactionProgressWidget);
            // Registers a sub-container named "{type}ProgressWidget" and points it at the widget's
            // own component container, so the view can reach the widget's fields through the
            // parent model.
            Model.ComponentContainer.Value.RegistryComponent($"{type}ProgressWidget", new GuiModelComponentSubComponentContainer()).ComponentContainer.Value =
                controllerFactionProgressWidget.Model.ComponentContainer.Value;
            _factionWidgets.Add(type, controllerFactionProgressWidget);
            // Dictionary.Add throws if the same faction type is created twice.
            _factionFlags.Add(type, Model.ComponentContainer.Value.Bool($"is{type}"));
        }
    }
}
