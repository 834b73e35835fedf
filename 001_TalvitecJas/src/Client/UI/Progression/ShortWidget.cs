/*
 * Fills a short faction-progression widget from the player state and re-raises its button clicks
 * as OnClick. CustomInit leaves the widget's container empty. Each Show builds a fresh container
 * holding the faction's prefab path, faction and account levels, experience bounds and progress,
 * wires a button into it, and then publishes it. CustomUninit drops the click subscriptions.
 */
using System;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Progressions;

namespace Talvitec.Jas.Client.UI.Progression
{
    public class
        GuiControllerProgressionShortWidget : GuiControllerComponentBaseWithInnerControllers<
        GuiModelComponentSubComponentContainer>
    {
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public GameEvent<GameEventArgs> OnClick { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();

            Model.ComponentContainer.Value = null;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            _subscribeAggregator.Unsubscribe();
        }

        public void Show(Faction faction, JasPlayer playerState)
        {
            var container = new ModelsComponentContainer();

            container.RegistryComponent<ModelComponentText>("viewDescription", new ModelComponentText()).Text.Value =
                GetViewDescription(faction).PathToPrefab;

            var progressionLevel = container.RegistryComponent<ModelComponentText>("factionLevel",
                new ModelComponentText());

            var factionModel = playerState.AccountProgression.Factions[faction];

            // First throws if no description entry has the faction's current level, so the
            // description must contain an entry for that level.
            var factionModelCurrentDescriptionEntry =
                factionModel.Description.Entries.First(x => x.Level == factionModel.Level);

            progressionLevel.Text.Value = factionModel.LevelView().ToString();

            // expMin is the experience of the current level's entry; expMax is that of whatever
            // entry GetNextOrMax returns for the current level.
            container.RegistryComponent<ModelComponentText>("expMin", new ModelComponentText()).Text.Value =
                factionModelCurrentDescriptionEntry.Exp.ToString();

            container.RegistryComponent<ModelComponentText>("expMax", new ModelComponentText()).Text.Value =
                factionModel.Description.GetNextOrMax(factionModel.Level).Exp.ToString();


            container.RegistryComponent<ModelComponentText>("accountLevel", new ModelComponentText()).Text.Value =
                playerState.AccountProgression.LevelView().ToString();

            container.RegistryComponent<ModelComponentFloat>("progress", new ModelComponentFloat())
            .Value.Value = factionModel.ProgressToNextLevel();

            var controllerShortWidgetButtonController = new GuiComponentButton("button", container);

            RegistryInnerController(controllerShortWidgetButtonController);

            _subscribeAggregator.Redispatch(controllerShortWidgetButtonController.OnClick, OnClick);

            // Published last, so the view gets the container only once all its parts are
            // registered.
            Model.ComponentContainer.Value = container;
        }

        private ViewDescription GetViewDescription(Faction faction)
        {
            // A faction missing from the widget map throws ArgumentOutOfRangeException, and since
            // this runs at the start of Show, no container is published.
            if (!GuiMap.Widgets.AccountProgressions.FactionShortWidgets.TryGetValue(faction, out var result))
                throw new ArgumentOutOfRangeException(nameof(faction));

            return result;
        }
    }
}
