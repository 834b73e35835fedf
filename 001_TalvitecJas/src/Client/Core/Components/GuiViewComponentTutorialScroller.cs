/*
 * Shows one tutorial step at a time and sets which navigation buttons are visible. The step index
 * lives in the model: "back" and "next" events move it within bounds. The index's change
 * subscription then refreshes the visible step and the buttons.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTutorialScroller : GuiViewComponentBase<UI.TutorialScreen.ModelTutorialScrollerComponent>
    {
        [SerializeField] private Button nextButton;
        [SerializeField] private Button backButton;
        [SerializeField] private Button battleButton;
        [SerializeField] private List<GameObject> steps;
        

        protected override void CustomInit()
        {
            base.CustomInit();
            // The reset and the explicit updates happen before subscribing, so the first view
            // state does not depend on a change event.
            CurrentStepIndex = 0;
            UpdateViewStep();
            UpdateButtons();
            
            Model.OnEvent.AddSubscription(HandleReceiveEvent);
            Model.index.OnValueChanged.AddSubscription(HandleChangeCurrentIndex);
        }

        private void HandleReceiveEvent(object sender, GameEventSimpleArg<string> args)
        {
            // Only the index is changed here; the view is refreshed by HandleChangeCurrentIndex.
            // Any other event value is ignored.
            if (args.Value == "back")
            {
                CurrentStepIndex--;
                return;
            }
            if (args.Value == "next")
            {
                CurrentStepIndex++;
                return;
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveSubscription(HandleReceiveEvent);
            Model.index.OnValueChanged.RemoveSubscription(HandleChangeCurrentIndex);
        }

        private void HandleChangeCurrentIndex(object sender, GenericEventArg<int> args)
        {
            UpdateViewStep();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // With 3 steps: index 0 shows only Next, index 1 shows Next and Back, and index 2
            // shows Back and Battle. With a single step only Battle is shown.
            nextButton.gameObject.SetActive(steps.Count > 1 && CurrentStepIndex < steps.Count - 1);
            backButton.gameObject.SetActive(steps.Count > 1 && CurrentStepIndex > 0);
            battleButton.gameObject.SetActive(steps.Count <= 1 || CurrentStepIndex == steps.Count - 1);
        }

        private void UpdateViewStep()
        {
            
            for (int i = 0; i < steps.Count; i++)
            {
                bool visible = i == CurrentStepIndex;
                var step = steps[i];
                step.SetActive(visible);
            }
        }

        private int CurrentStepIndex
        {
            get => Model.index.Value;
            // The index is clamped to the step range: with 3 steps, "next" at index 2 gives 3,
            // which is clamped back to 2.
            set => Model.index.Value = Mathf.Clamp(value, 0, steps.Count - 1);
        }
    }
}
