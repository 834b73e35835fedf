/*
 * Provides the controller side of GUI components: each controller owns a model component created
 * with new, receives injected resources and localization, and is driven by Init and Uninit, which
 * wrap the CustomInit and CustomUninit hooks. The variant with inner controllers keeps a list of
 * children that it injects and initialises on registration and uninitialises along with itself.
 * The small subclasses expose one model property each as a typed shortcut.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllerComponentBase<TModelComponent> : IGuiControllerComponent where TModelComponent : ModelComponentBase, new()
    {
      protected SubscribeAggregator SubscribeAggregator { get; } = new();
        /// <summary>
        /// The model exists from construction, so callers can read or fill it before Init; Uninit
        /// sets it to null, so members touching Model fail afterwards.
        /// </summary>
        public TModelComponent Model { get; private set; } = new();
            
        /// <summary>
        /// Filled by injection before Init; RegistryInnerController does this through
        /// Injector.Inject for child controllers.
        /// </summary>
        [Inject] protected IResourcesAggregator ResourcesAggregator { get; private set; }
        [Inject] protected ILocalizationManager Localization { get; private set; }
        protected IDependencyInjector Injector { get; private set; }

        public ModelComponentBase ModelBase => Model;

        /// <summary>
        /// Injector is stored before CustomInit so a subclass can register inner controllers, which
        /// need it, while initialising.
        /// </summary>
        public void Init(IDependencyInjector factory)
        {
            Injector = factory;
            CustomInit();
        }

        /// <summary>
        /// Order matters: CustomUninit runs while Model and ResourcesAggregator are still set, then
        /// subscriptions and asset holders are released and the references dropped.
        /// </summary>
        public void Uninit()
        {
            CustomUninit();
            SubscribeAggregator.Unsubscribe();
            ResourcesAggregator.ReleaseAllAssetHolders();
            
            ResourcesAggregator = null;
            Model = null;
            Injector = null;
        }

        protected virtual void CustomInit()
        {
        }

        protected virtual void CustomUninit()
        {
        }
    }

    public class GuiControllerComponentBaseWithInnerControllers<TModelComponent> : GuiControllerComponentBase<TModelComponent>
        where TModelComponent : ModelComponentBase, new()
    {
        private readonly List<IGuiControllerComponent> _innerControllers = new();

        protected T RegistryInnerController<T>(T component) where T : IGuiControllerComponent
        {
            // Registering the same instance twice throws; the check uses list equality, so
            // distinct instances pass unless they override Equals.
            if (_innerControllers.Contains(component))
                throw new System.Exception($"{this}. Component: {component.GetType()} already registered");

            _innerControllers.Add(component);

            // Injecting before Init ensures the child's injected members are set when its
            // CustomInit and later its Uninit run.
            Injector.Inject(component);
            component.Init(Injector);

            return component;
        }

        protected void RemoveInnerController(IGuiControllerComponent component)
        {
            // Removing an unregistered controller throws before Uninit, so this path never
            // uninitialises a controller it does not own.
            if (_innerControllers.Remove(component) == false)
                throw new System.Exception($"Controller owner: {GetType().Name}. Controller removed: {component.GetType().Name} out in innerControllers list");
            component.Uninit();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            
            // Children are uninitialised here, inside the owner's CustomUninit, so this runs
            // before the owner releases its own subscriptions and assets in Uninit.
            foreach (var controller in _innerControllers)
                controller.Uninit();

            _innerControllers.Clear();
        }
    }

    public class GuiControllerComponentClicked : GuiControllerComponentBase<ModelComponentClicked>
    {
        public Core.EventsSystem.GameEvent<Core.EventsSystem.Args.GameEventArgs> OnClicked =>
            Model.OnEvent;
    }

    public class GuiControllerComponentImage : GuiControllerComponentBase<ModelComponentImage>
    {
        public Sprite Img
        {
            get => Model.Img.Value; 
            set => Model.Img.Value = value;
        }
    }
    
    public class GuiControllerComponentInputField : GuiControllerComponentBase<ModelTextInputComponent> {
        public Core.EventsSystem.IGameEvent<Core.EventsSystem.Args.GameEventSimpleArg<string>> IntentTextChange => Model.IntentTextChange;
        public Core.ExtendedTypes.NotifierProperty<string> Text => Model.Text;
    }
    
    public class GuiControllerComponentBool : GuiControllerComponentBase<ModelComponentBool>
    {
        public bool Value {
            get => Model.Value.Value;
            set => Model.Value.Value = value;
        }
    }
    
    public class GuiControllerComponentSimpleTimmer : GuiControllerComponentBase<ModelComponentText> {
        /// <summary>
        /// Formats seconds as m:ss, or plain seconds under a minute. Example: 125 gives minutes 2
        /// and remainder 5, so "2:05"; 60 gives "1:00"; 45 gives "45".
        /// </summary>
        public void SetTime(int seconds) {
            var minutes = seconds / 60;
            var ostSeconds = seconds - minutes * 60;
            var oststr = ostSeconds > 9 ? ostSeconds.ToString() : $"0{ostSeconds}";

            Model.Text.Value = minutes > 0 ? $"{minutes}:{oststr}" : seconds.ToString();
        }
    }
    
    public class GuiControllerComponentTexture : GuiControllerComponentBase<ModelComponentTexture>
    {
        public Texture Img
        {
            get => Model.Img.Value; 
            set => Model.Img.Value = value;
        }
    }
}
