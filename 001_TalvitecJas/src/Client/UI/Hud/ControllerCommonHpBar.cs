/*
 * Builds a private component container for a segmented HP bar with HP text, an active flag and a
 * disable flag. It publishes that container as a sub-view of the shared model under the id the
 * caller supplies. Callers then push values through the setters, each of which writes straight
 * into a registered component.
 */
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class ControllerCommonHpBar
    {
        private readonly ModelComponentBool _barActiveComponent;
        private readonly ModelComponentSegmentedHpBar _barModel;
        private readonly ModelComponentBool _disableComponent;
        private readonly ModelComponentText _hpTextComponent;

        /// <summary>
        /// Last HP written to the text, where -1 means none yet. The first SetHp call with any
        /// other value updates the text.
        /// </summary>
        private int _currentHp = -1;

        public ControllerCommonHpBar(string componentBarId, string componentIdBarSubView, string isActiveComponentId, ModelsComponentContainer commonModel)
        {
            var viewModel = new ModelsComponentContainer();

            _barModel = viewModel.RegistryComponent(componentBarId, new ModelComponentSegmentedHpBar());
            _barActiveComponent = viewModel.RegistryComponent(isActiveComponentId, new ModelComponentBool());
            _hpTextComponent = viewModel.RegistryComponent("hpText", new ModelComponentText());
            _disableComponent = viewModel.RegistryComponent("disable", new ModelComponentBool());
            
            // The bar starts empty, with no segments and no deferred fill until the caller sets
            // them.
            _barModel.Segments.Value = 0;
            _barModel.DeferredValue.Value = 0f;
            
            // The bar's components live in their own container. They are exposed in the common
            // model only through this single sub-component entry.
            commonModel.RegistryComponent(componentIdBarSubView, new GuiModelComponentSubComponentContainer
            {
                ComponentContainer =
                {
                    Value = viewModel
                }
            });
            // The bar starts enabled.
            ChangeDisable(false);
        }

        public void ChangeDisable(bool disable)
        {
            _disableComponent.Value.Value = disable;
        }
        
        public void SetSegments(int segments)
        {
            _barModel.Segments.Value = segments;
        }

        public void SetAvailableSegments(int segments)
        {
            _barModel.AvailableSegments.Value = segments;
        }

        public void SetProgress(float progress)
        {
            _barModel.Value.Value = progress;
        }
        
        public void SetDeferredProgress(float progress)
        {
            _barModel.DeferredValue.Value = progress;
        }

        public void SetHp(int hp)
        {
            // Equal values are skipped, so the same HP is not formatted and written again on every
            // call.
            if (hp != _currentHp)
            {
                _hpTextComponent.Text.Value = hp.ToString();
                _currentHp = hp;
            }
        }

        public void ChangeActive(bool isActive)
        {
            _barActiveComponent.Value.Value = isActive;
        }
    }
}
