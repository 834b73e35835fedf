/*
 * Builds and drives a row of four progression tabs: one account tab and one tab for each of three
 * factions. On init, each tab gets a model container that is registered under a shared "tabs"
 * dictionary, plus an inner button controller whose click selects that tab; the account tab is
 * then selected. `Sync` pushes player progression into the tab models: level only for the account
 * tab, and level, experience counts and a progress fraction for each faction tab. The private
 * `_tabs` map links each tab id to its model container and button, and both `Sync` and `Select`
 * use it. Selection state is kept in two places, the button and the "selected" model flag, and
 * both change together.
 */
#region

using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;

#endregion

namespace Talvitec.Jas.Client.UI.Progression
{
    public class GuiControllerProgressionAccountFactionTabsComponent : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
#region Constants

        private const string ButtonKey = "button";
        private const string FactionStateKey = "factionState";
        private const string LevelKey = "level";
        private const string ProgressionCountCurrentKey = "progressionCountCurrent";
        private const string ProgressionCountMaxKey = "progressionCountMax";
        private const string ProgressKey = "progress";
        private const string SelectedKey = "selected";

#endregion

#region Private Fields

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        /// <summary>
        /// Tab id to (model container, button controller); both `Sync` and `Select` index it
        /// directly, so an id that `CreateTab` did not register throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<ModelsComponentContainer, GuiComponentButton>> _tabs = new Dictionary<string, KeyValuePair<ModelsComponentContainer, GuiComponentButton>>();

        /// <summary>
        /// Null until the first `Select`; together with `_currentSelectedComponentContainer` it
        /// records the tab that must be cleared before another one is marked.
        /// </summary>
        private GuiComponentButton _currentSelectedButton;

        private ModelsComponentContainer _currentSelectedComponentContainer;

#endregion

#region Properties

        /// <summary>
        /// Raised on every `Select`, including the initial "account" selection during init and a
        /// click on the tab that is already selected.
        /// </summary>
        public GameEvent<GameEventSimpleArg<string>> OnChangeTab { get; } = new GameEvent<GameEventSimpleArg<string>>();
        public string SelectedTabId { get; private set; }

#endregion

        protected override void CustomInit()
        {
            base.CustomInit();

            CreateTabs();
        }

        private void CreateTabs()
        {
            // All tab containers are nested under this one "tabs" entry of the component's model,
            // keyed by tab id.
            var tabs = Model.ComponentContainer.Value.RegistryComponent("tabs", new ModelComponentDictionaryComponentsContainer());

            CreateTab("account", tabs, GuiMap.Widgets.AccountProgressions.AccountTab);
            CreateTab(ProgressionConstants.Tabs.Bastion, tabs, GuiMap.Widgets.AccountProgressions.BastionTab);
            CreateTab(ProgressionConstants.Tabs.Hermit, tabs, GuiMap.Widgets.AccountProgressions.HermitTab);
            CreateTab(ProgressionConstants.Tabs.Empyreal, tabs, GuiMap.Widgets.AccountProgressions.EmpyrealTab);

            // Runs after all four tabs exist, because `Select` reads `_tabs`.
            Select("account");
        }

        public void Sync(JasPlayer playerState)
        {
            // The account tab gets only its level; its count and progress models keep their empty
            // defaults.
            SyncTabLevel("account", playerState.AccountProgression.LevelView());

            foreach (var faction in Faction.All)
            {
                // `faction.Name` must match a tab id registered in `CreateTabs`, or `SyncTab`
                // throws when it looks up the tab.
                var factionProgression = playerState.AccountProgression.Factions[faction];

                // The experience threshold of the state returned for the faction's current level
                // becomes the "max" count shown beside the total experience.
                var nextFactionState = playerState.Config.Value.AccountProgression.Factions[faction].GetNextOrMax(factionProgression.Level);

                SyncTab(faction.Name, factionProgression.LevelView(), factionProgression.TotalExp, nextFactionState.Exp, factionProgression.ProgressToNextLevel());
            }
        }

        private void SyncTabLevel(string id, int level)
        {
            ((ModelComponentText) _tabs[id].Key.ComponentsModels[LevelKey]).Text.Value = level.ToString();
        }

        private void SyncTab(string id, int level, int currentExp, int maxExp, float toNextLevelProgress)
        {
            // Key is the tab's model container; Value is its button, which is not touched here.
            var tabModelsPair = _tabs[id];

            var tabModelComponentsContainer = tabModelsPair.Key;
            var progressionCountCurrentTextModel = (ModelComponentText) tabModelComponentsContainer.ComponentsModels[ProgressionCountCurrentKey];
            var progressionCountMaxTextModel = (ModelComponentText) tabModelComponentsContainer.ComponentsModels[ProgressionCountMaxKey];
            var progressBarModel = (ModelComponentFloat) tabModelComponentsContainer.ComponentsModels[ProgressKey];

            progressionCountCurrentTextModel.Text.Value = TextUtils.ToSpaceStep(currentExp.ToString(), 3);
            progressionCountMaxTextModel.Text.Value = TextUtils.ToSpaceStep(maxExp.ToString(), 3);
            progressBarModel.Value.Value = toNextLevelProgress;

            SyncTabLevel(id, level);
        }

        private void Select(string id)
        {
            // Skipped only on the very first call; after that both the old button and the old
            // container's "selected" flag are cleared before the new tab is marked.
            if (_currentSelectedButton != null)
            {
                _currentSelectedButton.SetSelect(false);
                ((ModelComponentBool) _currentSelectedComponentContainer.ComponentsModels[SelectedKey]).Value.Value = false;
            }

            // Set before the dispatch so that listeners of `OnChangeTab` already see the new id.
            SelectedTabId = id;

            var selectTabModelsPair = _tabs[id];

            _currentSelectedButton = selectTabModelsPair.Value;
            _currentSelectedButton.SetSelect(true);

            _currentSelectedComponentContainer = selectTabModelsPair.Key;
            ((ModelComponentBool) _currentSelectedComponentContainer.ComponentsModels[SelectedKey]).Value.Value = true;

            OnChangeTab.Dispatch(this, new GameEventSimpleArg<string>(id));
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Drops the click subscriptions made in `CreateTab`.
            _subscribeAggregator.Unsubscribe();
        }

        private void CreateTab(string tabId, ModelComponentDictionaryComponentsContainer rootModel, ViewDescription viewDescription)
        {
            var tabContainer = new ModelsComponentContainer();
            var tabButtonController = RegistryInnerController(new GuiComponentButton(ButtonKey, tabContainer));
            // Flags every tab except "account" as a faction tab.
            tabContainer.RegistryComponent(FactionStateKey, new ModelComponentBool()).Value.Value = tabId != "account";
            tabContainer.RegistryComponent(LevelKey, new ModelComponentText());
            tabContainer.RegistryComponent(ProgressionCountCurrentKey, new ModelComponentText());
            tabContainer.RegistryComponent(ProgressionCountMaxKey, new ModelComponentText());
            tabContainer.RegistryComponent(ProgressKey, new ModelComponentFloat());
            tabContainer.RegistryComponent(SelectedKey, new ModelComponentBool());
            // Stores the prefab path from the given view description so the view knows what to
            // instantiate for this tab.
            tabContainer.RegistryComponent("viewDescription", new ModelComponentText()).Text.Value = viewDescription.PathToPrefab;

            rootModel.Model.Add(tabId, tabContainer);

            // The lambda captures `tabId`, so each button selects its own tab.
            _subscribeAggregator.ListenEvent(tabButtonController.OnClick, (_, _) => Select(tabId));
            // A repeated tab id makes `Dictionary.Add` throw ArgumentException here.
            _tabs.Add(tabId, new KeyValuePair<ModelsComponentContainer, GuiComponentButton>(tabContainer, tabButtonController));
        }
    }
}
