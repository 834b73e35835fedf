/*
 * Drives one cell of the upgrade level ribbon, the cell for entry _index of the item's
 * description. CustomInit registers the flags, the transition types and two nested upgrade-cell
 * controllers. It also routes clicks to OnClickEvent, which carries the cell index. Init sets the
 * cell icons once and then calls Sync. Sync recomputes the locked, current, next and ultimate
 * flags, the link types to the left and right, and which of the two upgrade cells is available or
 * unlocked. These come from the item's level and the branch chosen at this entry's level.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model.Upgrades;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerItemRibbonLevel :
        GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Kind of link to a neighbouring cell. It is stored in the model as its int value, so the
        /// declaration order sets the numbers, None 0 through Single 4.
        /// </summary>
        private enum TransitionType
        {
            None,
            Both,
            Up,
            Down,
            Single
        }
        
        /// <summary>
        /// Raised on a click with this cell's index in Entries, so a listener can tell which level
        /// was picked.
        /// </summary>
        public GameEvent<GameEventSimpleArg<int>> OnClickEvent { get; } = new GameEvent<GameEventSimpleArg<int>>();
        private readonly int _index;
        /// <summary>
        /// Holds the click subscription made in CustomInit.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private ModelComponentText _level;
        private ModelComponentBool _selected;
        private ModelComponentBool _locked;
        private ModelComponentBool _ultimateLevel;
        private ModelComponentBool _currentLevel;
        private ModelComponentBool _nextLevel;
        private ModelComponentInt _leftTransitionType;
        private ModelComponentInt _rightTransitionType;
        private ModelComponentBool _secondUpgradeCellAvailable;
        private ModelComponentClicked _clicked;
        private GuiControllerRibbonCell _firstUpgradeCell;
        private GuiControllerRibbonCell _secondUpgradeCell;
        private ModelComponentBool _highlight;

        public GuiControllerItemRibbonLevel(int index)
        {
            _index = index;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;
            _level = container.RegistryComponent("level", new ModelComponentText());
            _selected = container.RegistryComponent("selected", new ModelComponentBool());
            _locked = container.RegistryComponent("locked", new ModelComponentBool());
            _ultimateLevel = container.RegistryComponent("ultimateLevel", new ModelComponentBool());
            _clicked = container.RegistryComponent("clicked", new ModelComponentClicked());
            _currentLevel = container.RegistryComponent("currentLevel", new ModelComponentBool());
            _nextLevel = container.RegistryComponent("nextLevel", new ModelComponentBool());
            _leftTransitionType = container.RegistryComponent("leftTransitionType", new ModelComponentInt());
            _rightTransitionType = container.RegistryComponent("rightTransitionType", new ModelComponentInt());
            _secondUpgradeCellAvailable = container.RegistryComponent("secondUpgradeCellAvailable", new ModelComponentBool());
            // Each upgrade cell is its own inner controller. Its container is also placed in a
            // sub-container component so the cells are reachable under fixed names.
            _firstUpgradeCell = new GuiControllerRibbonCell();
            RegistryInnerController(_firstUpgradeCell);
            container.RegistryComponent("firstUpgradeCell", new GuiModelComponentSubComponentContainer())
                .ComponentContainer.Value = _firstUpgradeCell.Model.ComponentContainer.Value;
            _secondUpgradeCell = new GuiControllerRibbonCell();
            RegistryInnerController(_secondUpgradeCell);
            container.RegistryComponent("secondUpgradeCell", new GuiModelComponentSubComponentContainer())
                .ComponentContainer.Value = _secondUpgradeCell.Model.ComponentContainer.Value;
            _highlight = container.Bool("isHighlighted");

            // Clicks reach HandleClick, which adds this cell's index before redispatching.
            _subscribeAggregator.ListenEvent(_clicked.OnEvent, HandleClick);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            OnClickEvent.Dispatch(this, new GameEventSimpleArg<int>(_index));
        }

        /// <summary>
        /// Icons are set before Sync. Later changes need only Sync, since the icons depend on the
        /// entry kind and the descriptions, not on the item's level.
        /// </summary>
        public void Init(IUpgradableItem item, StatDescriptions statDescriptions, IPerkDescriptions perkDescriptions, ISpecializationDescriptions specializationDescriptions)
        {
            SetIcons(item, statDescriptions, perkDescriptions, specializationDescriptions);
            Sync(item);
        }
        
        public void Sync(IUpgradableItem item)
        {
            var description = item.UpgradableTrait.Description;
            var entry = description.Entries[_index];

            _level.Text.Value = entry.Level.ToString();

            // Level flags compare the item's level with this entry's level. At item level 4, the
            // entry for level 4 is current, the entry for 5 is next, and entries from 5 up are
            // locked.
            _locked.Value.Value = item.Level() < entry.Level;

            _currentLevel.Value.Value = item.Level() == entry.Level;
            _nextLevel.Value.Value = item.Level() + 1 == entry.Level;
            _ultimateLevel.Value.Value = entry.Kind == UpgradeKind.Ultimate;

            _leftTransitionType.Value.Value = (int)GetLeftTransitionType(item);
            _rightTransitionType.Value.Value = (int) GetRightTransitionType(item);

            // A second cell exists only for non-stat-up entries of items with more than one perk
            // progression.
            bool secondCellAvailable = entry.Kind != UpgradeKind.StatUp && description.PerksProgressions.Count != 1;
            _secondUpgradeCellAvailable.Value.Value = secondCellAvailable;

            // Stat-up and single-branch entries use only the first cell. It is available and
            // unlocked once the item has reached the entry's level, and the second cell is left
            // untouched.
            if (entry.Kind == UpgradeKind.StatUp || !secondCellAvailable)
            {
                bool firstCellStatAvailable = item.Level() >= entry.Level;
                _firstUpgradeCell.SetAvailable(firstCellStatAvailable);
                _firstUpgradeCell.SetUnlocked(firstCellStatAvailable && item.Level() >= entry.Level);
                _firstUpgradeCell.SetSelected(false);
                return;
            }

            // Branch recorded for the upgrade taken at this level, 1 or 2. When none is recorded,
            // -1 is used below, which matches neither cell.
            var maybeBranch = item.GetUpgradeBranch(entry.Level);

            // currentLevel here is the next level to be taken. When this entry is that level, the
            // choice is still open and both cells are available; otherwise only the recorded
            // branch's cell is. Example: at item level 6, entry level 5 taken on branch 2 leaves
            // only the second cell available, and it is unlocked since 6 >= 5.
            int currentLevel = item.Level() + 1;
            bool firstCellAvailable = currentLevel == entry.Level || maybeBranch.GetOrElse(-1) == 1;
            bool secondCellAvailable1 = currentLevel == entry.Level || maybeBranch.GetOrElse(-1) == 2;
            
            _firstUpgradeCell.SetAvailable(firstCellAvailable);
            // Being available does not unlock a cell. The next-level entry shows both cells
            // available but neither unlocked.
            _firstUpgradeCell.SetUnlocked(firstCellAvailable &&
                                          item.Level() >= entry.Level);
            _firstUpgradeCell.SetSelected(false);
            _secondUpgradeCell.SetAvailable(secondCellAvailable1);
            _secondUpgradeCell.SetUnlocked(secondCellAvailable1 &&
                                           item.Level() >= entry.Level);
            _secondUpgradeCell.SetSelected(false);
        }

        public void Select(bool value)
        {
            _selected.Value.Value = value;
        }

        public void SetHighlight(bool isHighlighted)
        {
            _highlight.Value.Value = isHighlighted;
        }

        private void SetIcons(IUpgradableItem item, StatDescriptions statDescriptions, IPerkDescriptions perkDescriptions, ISpecializationDescriptions specializationDescriptions)
        {
            var entry = item.UpgradableTrait.Description.Entries[_index];
            // Stat-up entries take their icon from the stats they modify. Each stat with a known
            // icon calls SetIcon on the first cell in turn.
            if (entry.Kind == UpgradeKind.StatUp)
            {
                foreach (var (key, _) in entry.Modifications)
                {
                    string statName = key.AsString();
                    if (statDescriptions.TryGetIcon(statName, out var icon)) _firstUpgradeCell.SetIcon(icon);
                }

                return;
            }

            // Ultimate entries use the first two specialization icons, and perk entries below use
            // the first two perk unlocked icons. The second icon is set only when there is more
            // than one perk progression.
            if (entry.Kind == UpgradeKind.Ultimate)
            {
                bool secondCellAvailable = entry.Kind != UpgradeKind.StatUp && item.UpgradableTrait.Description.PerksProgressions.Count != 1;
                _firstUpgradeCell.SetIcon(specializationDescriptions.SpecializationDescriptions[0].Icon);
                if (secondCellAvailable) _secondUpgradeCell.SetIcon(specializationDescriptions.SpecializationDescriptions[1].Icon);
                return;
            }
            
            bool secondCellAvailable1 = entry.Kind != UpgradeKind.StatUp && item.UpgradableTrait.Description.PerksProgressions.Count != 1;
            _firstUpgradeCell.SetIcon(perkDescriptions.PerkDescriptions[0].UnlockedIcon);
            if (secondCellAvailable1) _secondUpgradeCell.SetIcon(perkDescriptions.PerkDescriptions[1].UnlockedIcon);
        }

        private TransitionType GetLeftTransitionType(IUpgradableItem item)
        {
            var entry = item.UpgradableTrait.Description.Entries[_index];
            // The first ribbon cell has nothing to its left.
            return _index == 0 ? TransitionType.None : GetTransitionType(item, entry);
        }
        
        private TransitionType GetRightTransitionType(IUpgradableItem item)
        {
            var entry = item.UpgradableTrait.Description.Entries[_index];
            // The cell at the description's MaxLevel has nothing to its right.
            return entry.Level == item.UpgradableTrait.Description.MaxLevel ? TransitionType.None : GetTransitionType(item, entry);
        }

        private TransitionType GetTransitionType(IUpgradableItem item, UpgradableItemDescription.Entry entry)
        {
            // Single for stat-up or single-branch items. Both while the item has not reached the
            // level, so either branch is still possible. Otherwise Up for branch 1, Down for
            // branch 2, and None when no branch is recorded.
            if (entry.Kind == UpgradeKind.StatUp || item.UpgradableTrait.Description.PerksProgressions.Count == 1) return TransitionType.Single;
            if (item.Level() < entry.Level) return TransitionType.Both;
            
            var maybeBranch = item.GetUpgradeBranch(entry.Level);
            return maybeBranch.GetOrElse(0) switch
            {
                1 => TransitionType.Up,
                2 => TransitionType.Down,
                _ => TransitionType.None
            };
        }
    }
}
