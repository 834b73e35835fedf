/*
 * Builds and drives a row of level cells for an upgradable item, one cell per upgrade entry in its
 * description. Init rebuilds the cells, adds each cell's model to this controller's dictionary
 * model under its index, and listens to each cell's click. A click on a cell that is not already
 * selected is passed on as OnLevelSelected. The clicked cell is not selected here, so the
 * selection changes only when Select is called. Init must run before Sync, Select or
 * SetLevelHighlight, because they all index into _levels.
 */
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerItemRibbonLevels : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        /// <summary>
        /// One cell per description entry, at the same index as its entry; null until the first
        /// Init.
        /// </summary>
        private GuiControllerItemRibbonLevel[] _levels;

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        /// <summary>
        /// Set only by Select and reset to None by Init; HandleClick reads it to drop repeat
        /// clicks.
        /// </summary>
        private Maybe<int> _selectedLevel = Maybe<int>.None;

        public GameEvent<GameEventSimpleArg<int>> OnLevelSelected { get; } = new GameEvent<GameEventSimpleArg<int>>();

        public Maybe<int> SelectedLevel => _selectedLevel;

        public void Init(IUpgradableItem item, IPerkDescriptions perkDescriptions,
            ISpecializationDescriptions specializationDescriptions)
        {
            // Init can run again for another item, so old click subscriptions, asset holders and
            // cells are dropped before the cells are rebuilt.
            _subscribeAggregator.Unsubscribe();
            ResourcesAggregator.ReleaseAllAssetHolders();
            _selectedLevel = Maybe<int>.None;
            Model.Model.Clear();
            if (_levels != null)
            {
                foreach (var level in _levels)
                {
                    RemoveInnerController(level);
                }
            }

            var path = ResourcesPathUtils.MakeStatDescriptions();
            // Loaded once and passed to every cell, not fetched per cell.
            var statDescriptions = ResourcesAggregator.GetAsset<StatDescriptions>(path, "lobbyResourcesContext").Value;
            
            _levels = new GuiControllerItemRibbonLevel[item.UpgradableTrait.Description.Entries.Count];
            
            for (int i = 0; i < item.UpgradableTrait.Description.Entries.Count; i++)
            {
                var levelController = RegistryInnerController(new GuiControllerItemRibbonLevel(i));
                // Keys are the entry indexes as strings, so three entries give "0", "1" and "2".
                Model.Model.Add(i.ToString(), levelController.Model.ComponentContainer.Value);
                levelController.Init(item, statDescriptions, perkDescriptions, specializationDescriptions);
                // Every cell starts deselected, which matches _selectedLevel being None.
                levelController.Select(false);
                
                _levels[i] = levelController;
                _subscribeAggregator.ListenEvent(levelController.OnClickEvent, HandleClick);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            
            _subscribeAggregator.Unsubscribe();
        }

        /// <summary>
        /// The loop bound comes from the item passed in, so that item must have no more entries
        /// than the one given to Init.
        /// </summary>
        public void Sync(IUpgradableItem item)
        {
            for (int i = 0; i < item.UpgradableTrait.Description.Entries.Count; i++)
            {
                _levels[i].Sync(item);
            }
        }

        /// <summary>
        /// The level must be an index into _levels. Deselecting the previous cell first keeps at
        /// most one cell selected.
        /// </summary>
        public void Select(int level)
        {
            if (_selectedLevel.HasValue)
            {
                _levels[_selectedLevel.Get()].Select(false);
            }

            _selectedLevel = Maybe<int>.Some(level);
            _levels[level].Select(true);
        }

        public void SetLevelHighlight(int i, bool isHighlighted)
        {
            // An index out of range is ignored here, unlike in Select.
            if (i >= _levels.Length || i < 0)
            {
                return;
            }
            
            _levels[i].SetHighlight(isHighlighted);
        }

        /// <summary>
        /// With level 2 selected, a click on cell 2 is dropped, while a click on cell 3 is
        /// dispatched and level 2 stays selected until Select(3) is called.
        /// </summary>
        private void HandleClick(object sender, GameEventSimpleArg<int> args)
        {
            if (_selectedLevel.HasValue && _selectedLevel.Get() == args.Value)
            {
                return;
            }

            OnLevelSelected.Dispatch(this, args);
        }
    }
}
