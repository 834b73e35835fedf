/*
 * Manages two segmented bars, one for HP and one for shield, together with their texts and flags.
 * These live in a private container exposed to the common model under the fixed id
 * "hpBarAndShieldSubView". Setters write straight into the components. The HP and shield texts
 * cache their last value so that repeated equal values are skipped. SetShield also drives the
 * shieldAvailable flag, so shield text and availability always change together.
 */
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class ControllerHpBarWithShield
    {
        private readonly ModelComponentBool _barActiveComponent;
        private readonly ModelComponentBool _shieldAvailableComponent;
        private readonly ModelComponentSegmentedHpBar _hpBarModel;
        private readonly ModelComponentText _hpTextComponent;
        private readonly ModelComponentSegmentedHpBar _shieldBarModel;
        private readonly ModelComponentText _shieldTextComponent;

        /// <summary>
        /// A value of -1 in either cache means nothing has been written yet, so the first call with
        /// any other value goes through.
        /// </summary>
        private int _currentHp = -1;
        private int _currentShield = -1;

        public ControllerHpBarWithShield(ModelsComponentContainer commonModel)
        {
            var viewModel = new ModelsComponentContainer();
            
            _hpBarModel = viewModel.RegistryComponent("hpBar", new ModelComponentSegmentedHpBar());
            _shieldBarModel = viewModel.RegistryComponent("shieldBar", new ModelComponentSegmentedHpBar());
            _barActiveComponent = viewModel.RegistryComponent("barIsActive", new ModelComponentBool());
            _shieldAvailableComponent = viewModel.RegistryComponent("shieldAvailable", new ModelComponentBool());
            _hpTextComponent = viewModel.RegistryComponent("hpText", new ModelComponentText());
            _shieldTextComponent = viewModel.RegistryComponent("shieldText", new ModelComponentText());

            // Both bars start empty, with zero segments and zero deferred fill.
            _hpBarModel.Segments.Value = 0;
            _hpBarModel.DeferredValue.Value = 0f;
            _shieldBarModel.Segments.Value = 0;
            _shieldBarModel.DeferredValue.Value = 0f;

            var guiComponentSubComponentContainer = new GuiModelComponentSubComponentContainer
            {
                ComponentContainer =
                {
                    Value = viewModel
                }
            };

            // Only this sub-component entry joins the common model; the six inner components stay
            // inside viewModel.
            commonModel.RegistryComponent("hpBarAndShieldSubView", guiComponentSubComponentContainer);
        }

        public void SetHp(int hp)
        {
            if (hp != _currentHp)
            {
                _hpTextComponent.Text.Value = hp.ToString();
                _currentHp = hp;
            }
        }

        public void SetHpSegments(int segments)
        {
            _hpBarModel.Segments.Value = segments;
        }
        
        public void SetShieldSegments(int segments)
        {
            _shieldBarModel.Segments.Value = segments;
        }

        public void SetShield(int shield)
        {
            // On a change, the text, the cache and the flag are updated together. The flag is true
            // for any shield above 0, so SetShield(0) sets it false.
            if (shield != _currentShield)
            {
                _shieldTextComponent.Text.Value = shield.ToString();
                _currentShield = shield;
                _shieldAvailableComponent.Value.Value = shield > 0;
            }
        }

        /// <summary>
        /// Value is the current fill. DeferredValue is a second fill that the caller sets
        /// separately through the Deferred setters.
        /// </summary>
        public void SetProgressHp(float progress)
        {
            _hpBarModel.Value.Value = progress;
        }
        
        public void SetDeferredProgressHp(float progress)
        {
            _hpBarModel.DeferredValue.Value = progress;
        }

        public void SetProgressShield(float progress)
        {
            _shieldBarModel.Value.Value = progress;
        }
        
        public void SetDeferredProgressShield(float progress)
        {
            _shieldBarModel.DeferredValue.Value = progress;
        }

        public void ChangeActive(bool isActive)
        {
            _barActiveComponent.Value.Value = isActive;
        }
    }
}
