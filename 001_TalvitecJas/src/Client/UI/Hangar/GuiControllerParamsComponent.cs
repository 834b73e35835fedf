/*
 * A hangar controller that shows the parameter list of an upgradable item. Each parameter is built
 * as a small component container with a name, a value, a units flag and, optionally, a unit. On
 * init, the controller registers its model in the parent container under its id, if it has one,
 * and creates a "params" dictionary widget inside its own container. SyncParams loads a prefab
 * whose ParameterViewDescription lists the parameters to show. For each parameter, it computes the
 * value at the given level and perk levels, skips any parameter with no value, and adds a
 * container keyed by the parameter name. The value is rounded to the parameter's decimal places
 * and printed in the current culture. RemoveAll empties the widget, since SyncParams only adds
 * entries.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerParamsComponent : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// When this is null or empty, the model is not registered in the parent container.
        /// </summary>
        private readonly string _id;

        [Inject]
        private readonly ILocalizationManager _localizationManager;

        private readonly ModelsComponentContainer _parentContainer;
        private ModelComponentDictionaryComponentsContainer _paramsWidget;

        public GuiControllerParamsComponent(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            if (!string.IsNullOrEmpty(_id))
            {
                _parentContainer.RegistryComponent<GuiModelComponentSubComponentContainer>(_id, Model);
            }

            // The "params" widget exists only after CustomInit, so RemoveAll and SyncParams must
            // be called after init.
            _paramsWidget = Model.ComponentContainer.Value.RegistryComponent<ModelComponentDictionaryComponentsContainer>("params",
                new ModelComponentDictionaryComponentsContainer());
        }

        public void RemoveAll()
        {
            _paramsWidget.Model.Clear();
        }

        public void SyncParams(UpgradableItemDescriptionTrait upgradableItemDescription,
            string viewDescriptionPath, int level,
            IReadOnlyDictionary<int, int> perksLevel)
        {
            // The description comes from a prefab in "lobbyResourcesContext". If the prefab has no
            // ParameterViewDescription, nothing is added.
            var parameterViewDescription = ResourcesAggregator.GetAsset<GameObject>(viewDescriptionPath, "lobbyResourcesContext").Value
                .GetComponent<ParameterViewDescription>();

            if (parameterViewDescription == null)
            {
                return;
            }

            foreach (ParameterViewDescription.ParameterView param in parameterViewDescription.Parameters)
            {
                // The value takes both the item level and the perk levels into account. A
                // parameter with no value at this level is skipped.
                var hasLevel = UpgradableItemDescriptionTraitLogic.GetActualValue(upgradableItemDescription, level, perksLevel, param.CustomParameterKey);
                if (!hasLevel.TryGet(out BundleValue paramValue))
                {
                    continue;
                }

                ModelsComponentContainer paramContainer = new ModelsComponentContainer();

                ModelComponentText nameText = paramContainer.RegistryComponent<ModelComponentText>("name", new ModelComponentText());
                // The name's translation key is the parameter name with a prefix. For example, a
                // parameter named "damage" uses "hangar_param_damage".
                var translateKey = "hangar_param_" + param.name;
                nameText.Text.Value = _localizationManager.GetTranslate(translateKey);

                var customValueText = paramContainer.RegistryComponent("value", new ModelComponentText());
                customValueText.Text.Value = GetCustomValueText(param, paramValue);

                // The showUnits flag is always set, but the unit text is registered only when
                // units are displayed.
                var modelBool = paramContainer.RegistryComponent("showUnits", new ModelComponentBool());
                modelBool.Value.Value = param.displayUnits;
                if (param.displayUnits)
                {
                    var unitsText = paramContainer.RegistryComponent("unit", new ModelComponentText());
                    unitsText.Text.Value = _localizationManager.GetTranslate(param.localizeKeyUnit);
                }

                _paramsWidget.Model.Add(param.name, paramContainer);
            }
        }

        /// <summary>
        /// Tries the value as a double, then as a string, then falls back to ToString.
        /// </summary>
        private static string GetCustomValueText(ParameterViewDescription.ParameterView parameterDescription, BundleValue value)
        {
            if (value.TryGetAsDouble(out var valueAsDouble))
            {
                // For example, 12.345 with 1 decimal place becomes 12.3. The current culture
                // decides the decimal separator, such as "12,3" in some locales.
                return Math.Round(valueAsDouble, parameterDescription.decimalPlaces).ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            if (value.TryGetAsString(out var valueAsString))
            {
                return valueAsString;
            }

            return value.ToString();
        }
    }
}
