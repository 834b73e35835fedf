/*
 * Three dialog controllers for a rating flow, plus a reusable row of star buttons. The star
 * component builds a given number of star buttons; clicking one sets a selected count and
 * highlights every star up to it. The rating dialog builds five stars, keeps submit disabled until
 * at least one is chosen, and forwards its submit and later clicks. The thanks dialog only
 * forwards its OK click.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.RateUs
{
    public class GuiRateUsStarsDashboardComponent : GuiControllerComponentBaseWithInnerControllers<
        ModelComponentDictionaryComponentsContainer>
    {

        /// <summary>
        /// Rebuilds the row from scratch: it resets the count, drops all old subscriptions and star
        /// controllers, then creates count stars keyed "0" to count-1 in both _stars and the model
        /// dictionary. A count of 0 leaves an empty row.
        /// </summary>
        public void SetupStars(int count)
        {
            SelectedStarsCount.Value = 0;
            
            SubscribeAggregator.Unsubscribe();

            foreach (var star in _stars)
            {
                RemoveInnerController(star.Value);
            }

            _stars.Clear();
            Model.Model.Clear();
            for (int i = 0; i < count; i++)
            {
                var containerComponent = new ModelsComponentContainer();
                var componentButton = new GuiComponentButton("button", containerComponent);
                componentButton.CanClickAtSelection = true;
                RegistryInnerController(componentButton);
                _stars.Add(i.ToString(), componentButton);
                // Copied on each iteration because the lambda would otherwise capture the shared
                // loop variable i, and every star would report the final value; the star at i=2
                // reports 3.
                int currentSelectedCount = (i + 1);
                SubscribeAggregator.ListenEvent(componentButton.OnClick,
                    (_, _) =>
                {
                    SetSelectedStars(currentSelectedCount);
                });
                Model.Model.Add($"{i}", containerComponent);
            }
        }

        private void SetSelectedStars(int count)
        {
            SelectedStarsCount.Value = count;
            for (int i = 0; i < _stars.Count; i++)
            {
                var key = i.ToString();
                // Stars whose index is below count are selected, so count 3 selects keys 0, 1 and
                // 2 and deselects 3 and 4.
                _stars[key].SetSelect(count > i);
            }
        }
        
        private readonly Dictionary<string, GuiComponentButton> _stars = new();
        
        public Core.ExtendedTypes.NotifierProperty<int> SelectedStarsCount { get; private set; } = new Core.ExtendedTypes.NotifierProperty<int>();
    }
    
    public class GuiControllerRateUsDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClickSubmit { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickLater { get; } = new GameEvent<GameEventArgs>();

        private GuiComponentButton _buttonLater;
        private GuiComponentButton _buttonSubmit;
        public GuiRateUsStarsDashboardComponent Stars { get; private set; }

        private int _timeOpen;

        /// <summary>
        /// Both times are truncated to whole seconds before subtracting: opened at 12.9 and read at
        /// 20.4 gives 20 - 12 = 8.
        /// </summary>
        public int TimeSinceOpening => (int)Time.realtimeSinceStartup - _timeOpen;

        protected override void CustomInit()
        {
            base.CustomInit();
            
            _timeOpen = (int)Time.realtimeSinceStartup;
            var components = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            Stars = components.RegistryComponent<GuiRateUsStarsDashboardComponent>("stars", new GuiRateUsStarsDashboardComponent());
            // Stars must exist here because the submit button state is driven from its
            // SelectedStarsCount below.
            Stars.SetupStars(5);
            _buttonSubmit = components.RegistryComponent<GuiComponentButton>("buttonSubmit", new GuiComponentButton());
            _buttonLater = components.RegistryComponent<GuiComponentButton>("buttonLater", new GuiComponentButton());

            SubscribeAggregator.Redispatch(_buttonSubmit.OnClick, OnClickSubmit);
            SubscribeAggregator.Redispatch(_buttonLater.OnClick, OnClickLater);

            SubscribeAggregator.ListenEvent(Stars.SelectedStarsCount, HandleChangeSelectedStarsCount, true);
        }

        private void HandleChangeSelectedStarsCount(object sender, GenericEventArg<int> args)
        {
            // Submit is disabled exactly when the count is zero or less, so no rating can be
            // submitted without a star.
            var setDisableSubmitButton = args.Value > 0;
            _buttonSubmit.SetDisable(!setDisableSubmitButton);
        }
    }

    public class GuiControllerRateUsThanksDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClickOk { get; } = new GameEvent<GameEventArgs>();


        private GuiComponentButton _buttonOk;

        protected override void CustomInit()
        {
            base.CustomInit();

            var components = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _buttonOk = components.RegistryComponent<GuiComponentButton>("buttonOk", new GuiComponentButton());

            SubscribeAggregator.Redispatch(_buttonOk.OnClick, OnClickOk);
        }
    }
}
