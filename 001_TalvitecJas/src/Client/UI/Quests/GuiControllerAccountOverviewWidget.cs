/*
 * Builds the account overview panel. CustomInit registers the overall rank texts and a rank
 * remainder number on the view model. It also creates one faction progress widget controller for
 * each entry in FactionUtils.AllFactions and plugs that widget's model container into this view
 * model. InitLevel derives the rank fields from a single level number. InitFaction passes one
 * faction's experience, level and next-level rewards to that faction's widget. Both Init methods
 * write to objects that CustomInit creates, so they only work after initialisation.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.Quests {
    public sealed class GuiControllerAccountOverviewWidget : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer> {
        [Inject]
        readonly ILocalizationManager _localization;

        ModelComponentText _rank;
        ModelComponentText _previousLevel;
        ModelComponentText _nextLevel;
        ModelComponentInt _rankModNumber;
        /// <summary>
        /// Resource context handed to every faction widget created in CreateWidgetFor.
        /// </summary>
        readonly string _resourceContext;

        /// <summary>
        /// The parameterless constructor uses the "lobbyResourcesContext" resource context.
        /// </summary>
        public GuiControllerAccountOverviewWidget() : this("lobbyResourcesContext") { }        
       
        /// <summary>
        /// Holds one widget per faction, filled in CustomInit. Dictionary.Add throws if
        /// FactionUtils.AllFactions lists the same faction twice.
        /// </summary>
        readonly Dictionary<FactionType, GuiControllerFactionProgressWidget> _factionWidgets = new Dictionary<FactionType, GuiControllerFactionProgressWidget>();

        public GuiControllerAccountOverviewWidget(string resourceContext) {
            _resourceContext = resourceContext;
        }

        protected override void CustomInit() {
            base.CustomInit();
            var viewModel = Model.ComponentContainer.Value;
            _rank = viewModel.RegistryComponent("overallRank", new ModelComponentText());
            _previousLevel = viewModel.RegistryComponent("previousLevel", new ModelComponentText());
            _nextLevel = viewModel.RegistryComponent("nextLevel", new ModelComponentText());
            _rankModNumber = viewModel.RegistryComponent("rankModNumber", new ModelComponentInt());
            foreach (var type in FactionUtils.AllFactions) {
                CreateWidgetFor(type);
            }
        }

        public void InitLevel(int currentLevel) {
            _rank.Text.Value = currentLevel.ToString();
            // Integer division rounds down to the current block of ten. For level 37 this gives
            // previous 30, next 40 and rankModNumber 7.
            var previousLevel = currentLevel / 10 * 10;
            _previousLevel.Text.Value = previousLevel.ToString();
            _nextLevel.Text.Value = (previousLevel + 10).ToString();
            _rankModNumber.Value.Value = currentLevel % 10;
        }

        public void InitFaction(FactionType type, int currentExp, int totalExp, int level, float progress, RewardsContainer nextLevelRewards) {
            // The indexer throws KeyNotFoundException for a faction that CustomInit did not create
            // a widget for.
            var widget = _factionWidgets[type];
            widget.SetProgress(currentExp, totalExp, progress);
            widget.SetLevel(level);
            widget.SetNextLevelRewards(nextLevelRewards);
        }

        void CreateWidgetFor(FactionType type) {
            var widget = new GuiControllerFactionProgressWidget(_resourceContext);
            RegistryInnerController(widget);
            var viewModel = Model.ComponentContainer.Value.RegistryComponent(string.Format("{0}ProgressWidget", type), new GuiModelComponentSubComponentContainer());
            viewModel.ComponentContainer.Value = widget.Model.ComponentContainer.Value;
            _factionWidgets.Add(type, widget);
        }
    }
}
