/*
 * A tutorial screen controller. It turns back and next clicks into string commands on a scroller
 * model and re-raises the scroller's index changes as OnStep. The battle button's event is
 * forwarded as OnComplete. CustomInit registers all four view components before subscribing, so
 * the handlers can rely on the fields being set.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.TutorialScreen
{
    /// <summary>
    /// A model shared with the scroller view: OnEvent sends it commands ("next" or "back" from the
    /// controller), and index reports its position back.
    /// </summary>
    public class ModelTutorialScrollerComponent : ModelComponentBase
    {
        public GameEvent<GameEventSimpleArg<string>> OnEvent = new GameEvent<GameEventSimpleArg<string>>();
        public NotifierProperty<int> index=new NotifierProperty<int>(TypeDispatchEventMode.ValueChange);
    }

    public class GuiControllerTutorialScreen 
        : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnComplete { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventSimpleArg<int>> OnStep { get; } = new GameEvent<GameEventSimpleArg<int>>();
        
        private ModelComponentClicked _backButton;
        private ModelComponentClicked _battleButton;
        private ModelTutorialScrollerComponent _inputComponent;
        private ModelComponentClicked _nextButton;

        protected override void CustomInit()
        {
            base.CustomInit();
            _backButton = ViewModel.RegistryComponent("backButton", new ModelComponentClicked());
            _nextButton = ViewModel.RegistryComponent("nextButton", new ModelComponentClicked());
            _battleButton = ViewModel.RegistryComponent("battleButton", new ModelComponentClicked());
            _inputComponent = ViewModel.RegistryComponent("input", new ModelTutorialScrollerComponent());

            //Listen
            SubscribeAggregator.ListenEvent(_backButton.OnEvent, HandleClickBack);
            SubscribeAggregator.ListenEvent(_nextButton.OnEvent, HandleClickNext);
            SubscribeAggregator.Redispatch(_battleButton.OnEvent, OnComplete);

            // Each index notification becomes one OnStep dispatch.
            SubscribeAggregator.ListenEvent(_inputComponent.index, OnIndexChanged);
            
        }

        private void OnIndexChanged(object sender, GenericEventArg<int> args)
        {
            // Wraps the int in a fresh argument, e.g. index 2 is dispatched as an OnStep with
            // Value 2.
            OnStep.Dispatch(this, new GameEventSimpleArg<int>(args.Value));
        }

        /// <summary>
        /// One argument object is reused for every command, and its Value is overwritten just
        /// before each dispatch. A listener that keeps the object will see it change on the next
        /// click.
        /// </summary>
        private readonly GameEventSimpleArg<string> _args = new GameEventSimpleArg<string>(string.Empty);

        private void HandleClickNext(object sender, GameEventArgs args)
        {
            _args.Value = "next";
            _inputComponent.OnEvent.Dispatch(this, _args);
        }

        private void HandleClickBack(object sender, GameEventArgs args)
        {
            _args.Value = "back";
            _inputComponent.OnEvent.Dispatch(this, _args);
        }
    }
}
