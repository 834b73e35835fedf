/*
 * Holds controller components keyed by string id. Registering a component stores it, injects it
 * through ControllersFactory, initializes it, and adds its model under the same id to the view
 * model's ComponentsModels, so the view side can find that model by the key. Lookups either cast
 * directly or, in the Try form, report absence or a type mismatch as false. Uninit uninits every
 * component before clearing the map.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllersComponentContainer : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private readonly Dictionary<string, IGuiControllerComponent> _controllerComponents =
            new Dictionary<string, IGuiControllerComponent>();

        protected override void CustomUninit()
        {
            foreach (var component in _controllerComponents)
                component.Value.Uninit();
            _controllerComponents.Clear();
            base.CustomUninit();
        }

        public TComponent RegistryComponent<TComponent>(string id, TComponent component) where TComponent : IGuiControllerComponent
        {
            // Dictionary.Add throws on a duplicate id before injection or init run. Each id can be
            // registered only once until the container is uninitialized.
            _controllerComponents.Add(id, component);
            ControllersFactory.Inject(component);
            component.Init(ControllersFactory);
            ViewModel.ComponentsModels.Add(id, component.ModelBase);
            return component;
        }
        
        public TComponent GetComponent<TComponent>(string id) where TComponent : class, IGuiControllerComponent
        {
            // An unknown id throws KeyNotFoundException. A component of another type yields null.
            return _controllerComponents[id] as TComponent;
        }
        
        public bool TryGetComponent<TComponent>(string id, out TComponent component) where TComponent : class, IGuiControllerComponent
        {
            if (_controllerComponents.ContainsKey(id))
            {
                component = _controllerComponents[id] as TComponent;
                return component != null;
            }
            component = null;
            return false;
        }
    }

    public static class GuiControllersComponentContainerExtensions
    {
        /// <summary>
        /// Shorthand that creates a fresh component with its parameterless constructor and
        /// registers it under id.
        /// </summary>
        public static TComponent Registry<TComponent>(this GuiControllersComponentContainer container, string id) where TComponent : IGuiControllerComponent, new()
        {
            return container.RegistryComponent(id, new TComponent());
        }
    }
}
