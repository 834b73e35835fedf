/*
 * Builds the shared in-match HUD: hit-direction visualizers, the aim frame, player stat entries,
 * the on-screen target info widget, and kill and death counters. CustomInit expects
 * GuiControllerCommonHudScreenInitParams to supply the camera, which is handed to both hit
 * visualizers, and the resource context manager, which is used by the player info component. Each
 * counter change either sets the text at once or, with animation, fires an animation event, waits
 * the view-model delay and then writes the latest count, with at most one pending coroutine per
 * counter. CustomUninit stops any pending coroutine.
 */
using System.Collections;
using UnityEngine;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class
        GuiControllerCommonHudScreen : GuiControllerShooterBase<ModelsComponentContainer>, INeedInjection
    {
        public GuiControllerComponentPlayersInfo PlayersInfoComponent { get; private set; }
        public GuiControllerSelfHitVisualizer ComponentSelfHitVisualizer { get; private set; }
        public GuiControllerRectScreenHitVisualizer RectScreenHitVisualizer { get; private set; }
        public GuiControllerComponentTargetPlayerInfo TargetPlayerInfo { get; private set; }
        public IGuiControllerAimFrame GuiControllerAimFrame { get; private set; }

        private ModelComponentText _deadComponent;
        /// <summary>
        /// _deadCount and _killsCount start at 0, matching the initial "0" texts, so setting 0
        /// first returns early.
        /// </summary>
        private int _deadCount;
        private ModelComponentText _killsComponent;
        private int _killsCount;
        private ModelComponentEvent<GameEventArgs> _deathAnimation;
        private ModelComponentEvent<GameEventArgs> _killAnimation;
        private ModelComponentFloat _statIncreaseDelay;

        private ICoroutineProcessor _setKillsProcess;
        private ICoroutineProcessor _setDeadProcess;

        [Inject]
        private readonly ISoundService _soundService;

        /// <summary>
        /// CustomInit passes _localization to the target info component, so injection has to be
        /// done by then.
        /// </summary>
        [Inject]
        private readonly ILocalizationManager _localization;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            var container =
                CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            ComponentSelfHitVisualizer =
                container.RegistryComponent("roundHitDirection", new GuiControllerSelfHitVisualizer());

            GuiControllerAimFrame = CreateInnerController<GuiControllerAimFrame, ModelsComponentContainer>(ViewModel);
            _deadComponent = ViewModel.RegistryComponent("deadCount", new ModelComponentText());
            _deadComponent.Text.Value = "0";
            _killsComponent = ViewModel.RegistryComponent("killsCount", new ModelComponentText());
            _killsComponent.Text.Value = "0";

            RectScreenHitVisualizer =
                container.RegistryComponent("rectHitDirection",
                    new GuiControllerRectScreenHitVisualizer(ViewModel, aib));

            // The initial params must be available here, because the camera read from them is
            // applied to both hit visualizers at the end of CustomInit.
            GuiControllerCommonHudScreenInitParams inputParams =
                GetInitialParams<GuiControllerCommonHudScreenInitParams>();
            IResourceContextManager resourceContextManager = inputParams.ResourceContextManager;
            Camera camera = inputParams.Camera;
            var playerStatsContainer =
                ViewModel.RegistryComponent("playerStatsComponent", new ModelComponentDictionaryComponentsContainer());
            PlayersInfoComponent = new GuiControllerComponentPlayersInfo(playerStatsContainer, resourceContextManager);
            var onScreen =
                ViewModel.RegistryComponent("onScreenTargetInfoWidget", new GuiModelComponentSubComponentContainer());
            TargetPlayerInfo = new GuiControllerComponentTargetPlayerInfo(onScreen.ComponentContainer.Value, _localization);
            // Fetched by key with Registry: two event components that the coroutines dispatch on,
            // and the delay in seconds they wait before updating the text.
            _deathAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("deathAnimation");
            _killAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("killAnimation");
            _statIncreaseDelay = ViewModel.Registry<ModelComponentFloat>("statIncreaseDelay");
            ComponentSelfHitVisualizer.SetCamera(camera);
            RectScreenHitVisualizer.SetCamera(camera);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // A pending counter coroutine is stopped and its handle cleared, so it cannot write to
            // the model after uninit.
            _setKillsProcess?.Stop();
            _setKillsProcess = null;
            _setDeadProcess?.Stop();
            _setDeadProcess = null;
        }

        public void SetKills(int kills, bool withAnimation = true)
        {
            // Equal counts return early, so no animation or sound repeats.
            if (_killsCount == kills)
            {
                return;
            }
            _killsCount = kills;
            // The immediate path writes the text without touching a pending coroutine, which later
            // rewrites the same latest count.
            if (!withAnimation)
            {
                _killsComponent.Text.Value = kills.ToString();
                return;
            }
            
            // A running coroutine is not restarted: it reads _killsCount only after its wait, so
            // SetKills(3) then SetKills(4) within the delay plays one animation and shows "4".
            if (_setKillsProcess == null)
            {
                _setKillsProcess = aib.RegisterIEnumerateProcessor(SetKillsProcess());
            }
        }

        System.Collections.IEnumerator SetKillsProcess()
        {
            // The animation event fires first; the text changes only after statIncreaseDelay
            // seconds, and the kill sound plays at that same moment.
            _killAnimation.OnEvent.Dispatch(this, null);
            yield return new CoroutineSystemWaitForSeconds((float) this._statIncreaseDelay.Value.Value);
            _soundService.SendUISoundEvent(UISoundEventTypes.PlayerKill);
            _killsComponent.Text.Value = _killsCount.ToString();
            // Stopping and nulling the handle lets the next changed count start a fresh coroutine.
            _setKillsProcess.Stop();
            _setKillsProcess = null;
        }

        public void SetDead(int deadCount, bool withAnimation = true)
        {
            if (_deadCount == deadCount)
            {
                return;
            }
            _deadCount = deadCount;
            if (!withAnimation)
            {
                _deadComponent.Text.Value = deadCount.ToString();
                return;
            }
            
            // Follows the same single-coroutine rule as kills, but the death path plays no sound.
            if (_setDeadProcess == null)
            {
                _setDeadProcess = aib.RegisterIEnumerateProcessor(SetDeadProcess());
            }
        }

        System.Collections.IEnumerator SetDeadProcess()
        {
            _deathAnimation.OnEvent.Dispatch(this, null);
            yield return new CoroutineSystemWaitForSeconds((float) _statIncreaseDelay.Value.Value);
            _deadComponent.Text.Value = _deadCount.ToString();
            _setDeadProcess.Stop();
            _setDeadProcess = null;
        }
    }

    /// <summary>
    /// Immutable carrier for the camera and resource context manager that CustomInit reads with
    /// GetInitialParams.
    /// </summary>
    public class
        GuiControllerCommonHudScreenInitParams : GUIControllerInitialParams
    {
        public Camera Camera { get; }
        public IResourceContextManager ResourceContextManager { get; }

        public GuiControllerCommonHudScreenInitParams(Camera camera, 
            IResourceContextManager resourceContextManager)
        {
            Camera = camera;
            ResourceContextManager = resourceContextManager;
        }
    }
}
