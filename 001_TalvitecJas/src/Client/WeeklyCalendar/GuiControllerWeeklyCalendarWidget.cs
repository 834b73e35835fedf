/*
 * Controls the weekly calendar entry widget: on init it binds an isVisible flag and a button from
 * the model's component container, and it re-raises the button's clicks as OnWeeklyCalendarClick.
 * SetVisible writes that flag, so CustomInit must have run first.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public sealed class GuiControllerWeeklyCalendarWidget : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        public GameEvent<GameEventArgs> OnWeeklyCalendarClick { get; } = new ();
        
        private ModelComponentBool _isVisible;
        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;
            _isVisible = container.Bool("isVisible");
            var button = RegistryInnerController(new GuiComponentButton("button", container));
            SubscribeAggregator.Redispatch(button.OnClick, OnWeeklyCalendarClick);
        }
        
        public void SetVisible(bool isVisible)
        {
            _isVisible.Value.Value = isVisible;
        }
    }
}
