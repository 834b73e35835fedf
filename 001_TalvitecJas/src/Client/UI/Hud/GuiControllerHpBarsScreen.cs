/*
 * HP-bar screen controller that acts as an IGuiHpBarsWidget. In CustomInit it reads its Params,
 * builds the health bar, active-shield bar and combined shield-and-health bar over the view model,
 * and registers a "statusEffects" container for a status-effect controller. All four properties
 * stay null until CustomInit runs.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.UI.Hud
{
    using Services.ResourcesStorageService;

    public class GuiControllerHpBarsScreen : GuiControllerShooterBase<ModelsComponentContainer>, IGuiHpBarsWidget
    {
        /// <summary>
        /// Initial parameters this screen must be opened with. CustomInit reads the client context
        /// and the resource manager from them.
        /// </summary>
        public class Params : GUIControllerInitialParams
        {
            public Contexts Contexts { get; }
            public IResourceContextManager ResourceContextManager { get; }

            public Params(Contexts contexts, IResourceContextManager resourceContextManager)
            {
                Contexts = contexts;
                ResourceContextManager = resourceContextManager;
            }
        }

        public ControllerCommonHpBar CommonHpBar { get; private set; }
        public ControllerCommonHpBar EnergyShieldHpBar { get; private set; }
        public ControllerHpBarWithShield EnergyShieldAndHpBar { get; private set; }
        public GuiControllerStatusEffect StatusEffect { get; private set; }

        protected override void CustomInit()
        {
            base.CustomInit();

            // Returns this screen's initial params as Params. The Contexts and
            // ResourceContextManager read below come from it.
            var initialParams = GetInitialParams<GuiControllerHpBarsScreen.Params>();
            CommonHpBar = new ControllerCommonHpBar("hpBar", "hpBarSubView", "hpBarIsActive", ViewModel);
            EnergyShieldHpBar = new ControllerCommonHpBar("activeShieldHpBar", "activeShieldBarSubView", "activeShieldBarIsActive", ViewModel);
            EnergyShieldAndHpBar = new ControllerHpBarWithShield(ViewModel);
            // The status-effect controller gets its own dictionary container, registered under
            // "statusEffects" in the view model.
            var statusEffectContainer = ViewModel.RegistryComponent<ModelComponentDictionaryComponentsContainer>("statusEffects", new ModelComponentDictionaryComponentsContainer());
            StatusEffect = new GuiControllerStatusEffect(statusEffectContainer, initialParams.Contexts.client, initialParams.ResourceContextManager);
        }
    }
}
