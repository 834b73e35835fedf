/*
 * Shows a countdown from the model's TimeSpan and restarts it whenever that value changes. When
 * time runs out, it dispatches the model's countdown-finished event. A coroutine registered with
 * ProcessAggregator recomputes the remaining time each frame and hands it to the subclass's
 * SetText. Each restart stops the previous process, so only one countdown runs at a time.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class BaseGuiViewComponentTimerText : GuiViewComponentBase<ModelComponentTimer>
    {
        [SerializeField] protected TextMeshProUGUI text;

        private CoroutineSystem.ICoroutineProcessor _timerUpdateProcess;

        protected override void CustomInit()
        {
            base.CustomInit();

            StartCountdown(Model.Value.Value);

            Model.Value.OnValueChanged.AddSubscription(OnValueChanged);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            Model.Value.OnValueChanged.RemoveSubscription(OnValueChanged);
            _timerUpdateProcess?.Stop();
        }

        private void OnValueChanged(object sender, GenericEventArg<TimeSpan> args)
        {
            StartCountdown(args.Value);
        }

        private void StartCountdown(TimeSpan remainingTime)
        {
            _timerUpdateProcess?.Stop();
            _timerUpdateProcess = ProcessAggregator.RegisterIEnumerateProcessor(UpdateTimer(remainingTime));
        }

        protected abstract void SetText(TimeSpan timeSpan);

        private IEnumerator UpdateTimer(TimeSpan remainingTime)
        {
            // Fixes an absolute UTC end time, so remaining time follows the clock instead of
            // summed frame deltas; e.g. 90 s remaining at time T ends at T + 90 s.
            var timerEnd = DateTime.UtcNow + remainingTime;
            var timespan = timerEnd - DateTime.UtcNow;

            // With zero or negative remaining time the loop is skipped: SetText is never called
            // and the finished event is dispatched at once.
            while (timespan.TotalMilliseconds > 0)
            {
                SetText(timespan);

                timespan = timerEnd - DateTime.UtcNow;
                yield return null;
            }

            Model.OnCountdownFinished?.Dispatch(this, null);
        }
    }
}
