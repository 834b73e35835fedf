/*
 * Switches an animator bool from a countdown timer. Every change of the timer value dispatches
 * SetBool with the configured parameter name. The value is true once the remaining time is at or
 * below animationStartTime: with a start time of 10, 9.5 s sends true and 10.5 s sends false.
 */
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerContestZoneTimer
    {
        private readonly BeaconsTopHudData _dataModel;
        private readonly GuiModelComponentAnimator _animatorModel;
        
        private AnimateArgs _animateArgs;

        public GuiControllerContestZoneTimer(BeaconsTopHudData dataModel, GuiModelComponentAnimator animatorModel, ModelComponentTimer timer)
        {
            _dataModel = dataModel;
            _animatorModel = animatorModel;
            timer.Value.OnValueChanged.AddSubscription(OnValueChanged);
        }

        private void OnValueChanged(object sender, Core.EventsSystem.GenericEventArg<System.TimeSpan> args)
        {
            // A new AnimateArgs with speed 1 is built for every dispatch.
            _animateArgs = new AnimateArgs(new SpeedProvider(1));
            _animatorModel.SetBool.Dispatch(
                this, 
                new Talvitec.Jas.Client.Core.EventsSystem.GenericPairEventArgs<Talvitec.Jas.Client.Core.Components.AnimateArgs, Talvitec.Jas.Client.Core.Components.AnimatorArgs<bool>>(
                    _animateArgs, 
                    new Talvitec.Jas.Client.Core.Components.AnimatorArgs<bool>(_dataModel.boolParameterName, args.Value.TotalSeconds <= _dataModel.animationStartTime)));
        }
    }
}
