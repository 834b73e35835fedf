/*
 * Exposes the battle screen's leave button as the OnClickLeave event. CustomInit creates an inner
 * controller over ViewModel, registers "leaveButton" on it, and redispatches that button's clicks
 * through OnClickLeave.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerBattleCommonControlScreen: GuiControllerShooterBase<ModelsComponentContainer>
    {
        /// <summary>
        /// Only fires once CustomInit has linked it to the button.
        /// </summary>
        public GameEvent<GameEventArgs> OnClickLeave { get; } = new GameEvent<GameEventArgs>();
        
        protected override void CustomInit()
        {
            base.CustomInit();
            var innerController = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var leaveButton = innerController.RegistryComponent("leaveButton", new GuiComponentButton());
            
            SubscribeAggregator.Redispatch(leaveButton.OnClick, OnClickLeave);
        }
    }
}
