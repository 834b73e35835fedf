/*
 * An upgrade-screen widget for one item level that lists each stat changed at that level, with its
 * value and signed difference. SyncItem runs the base Sync and then rebuilds the modifications
 * dictionary from that level's entry. A stat is added only if it has an upgrade-screen view and
 * actual values at both levelNumber and levelNumber + 1. Each added stat gets a container holding
 * its localized name and formatted value text. GetValueText and TryGetValueDifference format
 * doubles to the view's decimal places and ints as whole numbers. CustomInit must run before
 * SyncItem or SetHighlight, since both use the components it registers.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets
{
    public class GuiControllerStatUpItemLevelInfo : BaseGuiControllerItemLevelInfo
    {
        /// <summary>
        /// Keyed by the translated stat name and rebuilt on every SyncItem.
        /// </summary>
        private ModelComponentDictionaryComponentsContainer _modifications;
        private ModelComponentBool _highlight;

        public GuiControllerStatUpItemLevelInfo(string id, ModelsComponentContainer parentContainer) : base(id,
            parentContainer)
        {
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;
            _modifications =
                container.RegistryComponent("modifications", new ModelComponentDictionaryComponentsContainer());
            _highlight = container.Bool("highlight");
        }

        public void SyncItem(IUpgradableItem item, UpgradableItemDescriptionTrait upgradableTrait,
            ParameterViewDescription paramViewDescription, int levelIndex,
            bool selected)
        {
            Sync(item, levelIndex, selected);
            // Clearing first stops entries from a previously shown level or item from lingering.
            _modifications.Model.Clear();

            // levelIndex is a zero-based index into Entries, while levelNumber is one-based, so
            // index 0 is level 1.
            var levelNumber = levelIndex + 1;
            UpgradableItemDescription.Entry entry = item.UpgradableTrait.Description.Entries[levelIndex];

            // This widget always sets available to false. It is set after Sync, so this value
            // overrides any value set there.
            available.Value.Value = false;
            // A level counts as upgraded only when the item's level is strictly past it. For
            // example, an item at level 3 marks level numbers 1 and 2 but not 3.
            upgraded.Value.Value = UpgradableTraitCompanion.Level(item) > levelNumber;

            // Only the entry's keys are used here; the values shown come from the trait logic
            // below.
            foreach (var (key, _) in entry.Modifications)
            {
                if (paramViewDescription.TryGetUpgradeScreenParameterView(key.AsString(),
                        out ParameterViewDescription.ParameterView parameterView) == false)
                {
                    continue;
                }

                // The original value is read at this level and the upgraded value at the next
                // level, both with the item's perk levels applied.
                Maybe<BundleValue> originalValue = UpgradableItemDescriptionTraitLogic.GetActualValue(upgradableTrait,
                    levelNumber, UpgradableTraitCompanion.PerksLevels(item),
                    key);
                Maybe<BundleValue> upgradedValue = UpgradableItemDescriptionTraitLogic.GetActualValue(upgradableTrait,
                    levelNumber + 1, UpgradableTraitCompanion.PerksLevels(item),
                    key);
                // If either value is missing, the stat is left out of the list.
                if (upgradedValue.TryGet(out BundleValue upgraded) == false ||
                    originalValue.TryGet(out BundleValue original) == false)
                {
                    continue;
                }

                // The translated name is also the dictionary key, so two stats that translate to
                // the same name share one key.
                var statName = localizationManager.GetTranslate("hangar_param_" + parameterView.name);

                ModelsComponentContainer modificationContainer =
                    CreateModificationComponent(parameterView, statName, upgraded, original);
                _modifications.Model.Add(statName, modificationContainer);
            }
        }

        public void SetHighlight(bool isHighlighted)
        {
            _highlight.Value.Value = isHighlighted;
        }

        private ModelsComponentContainer CreateModificationComponent(
            ParameterViewDescription.ParameterView parameterView, string statName, BundleValue value,
            BundleValue originalValue)
        {
            var container = new ModelsComponentContainer();
            container.RegistryComponent("name", new ModelComponentText
            {
                Text =
                {
                    Value = statName
                }
            });

            // The main text shows the upgraded value, and the bracketed difference is upgraded
            // minus original.
            var valueText = GetValueText(parameterView, value);
            var args = new ModelComponentTextArgs();
            // When no difference can be computed, the second argument is empty rather than "()".
            if (TryGetValueDifference(parameterView, originalValue, value, out string difference))
            {
                args.Args.Value = new[] {valueText, "(" + difference + ")"};
            }
            else
            {
                args.Args.Value = new[] {valueText, string.Empty};
            }

            container.RegistryComponent("value", args);

            return container;
        }

        private static string GetValueText(ParameterViewDescription.ParameterView parameterDescription,
            BundleValue value)
        {
            // Checks run double first, then int, then string. A value readable as a double is
            // therefore always formatted with decimal places, and anything unreadable falls back
            // to ToString.
            if (value.TryGetAsDouble(out double doubleValue))
            {
                // With decimalPlaces 2 the pattern is "0.00;-0.00", so 1.456 becomes 1.46 and -0.5
                // becomes -0.50, using the current culture's decimal separator.
                var zeroesForPlaces = new string('0', parameterDescription.decimalPlaces);
                return Math.Round(doubleValue, parameterDescription.decimalPlaces)
                    .ToString("0." + zeroesForPlaces + ";-0." + zeroesForPlaces,
                        System.Globalization.CultureInfo.CurrentCulture);
            }

            if (value.TryGetAsInt(out int intValue))
            {
                // The pattern "0;-0" prints whole numbers without group separators, e.g. 1500 as
                // 1500 and -3 as -3.
                return intValue.ToString("0" + ";-0", System.Globalization.CultureInfo.CurrentCulture);
            }

            if (value.TryGetAsString(out string stringValue))
            {
                return stringValue;
            }

            return value.ToString();
        }

        private bool TryGetValueDifference(ParameterViewDescription.ParameterView parameterDescription,
            BundleValue left, BundleValue right, out string difference)
        {
            if (left.TryGetAsDouble(out double leftDouble) && right.TryGetAsDouble(out double rightDouble))
            {
                var zeroesForPlaces = new string('0', parameterDescription.decimalPlaces);
                // The + in the positive section makes gains explicit. With 1 decimal place, going
                // from 10.0 to 12.5 gives "+2.5", and going from 12.5 to 10.0 gives "-2.5".
                difference = Math.Round(rightDouble - leftDouble, parameterDescription.decimalPlaces)
                    .ToString("+0." + zeroesForPlaces + ";-0." + zeroesForPlaces,
                        System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }

            // Only reached when the two values are not both readable as doubles.
            if (left.TryGetAsInt(out int leftInt) && right.TryGetAsInt(out int rightInt))
            {
                // The same sign rule applies to ints: 5 to 8 gives "+3" and 8 to 5 gives "-3".
                difference = (rightInt - leftInt).ToString("+0" + ";-0",
                    System.Globalization.CultureInfo.CurrentCulture);
                return true;
            }

            // Mixed or non-numeric values yield no difference, and CreateModificationComponent
            // then shows the value alone.
            difference = string.Empty;
            return false;
        }
    }
}
