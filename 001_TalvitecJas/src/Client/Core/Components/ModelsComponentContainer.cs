/*
 * Holds a page's model components in an observable dictionary keyed by string id, with typed
 * registration and lookup. The extension methods create a component of a given type, register it
 * under an id and return it, so setup code can chain on the result. Lookups cast back to the
 * requested type.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelsComponentContainer : GuiModelShooterBase
    {
        public NotifierDictionary<string, ModelComponentBase> ComponentsModels { get; } =
            new NotifierDictionary<string, ModelComponentBase>();

        public TComponent RegistryComponent<TComponent>(string id, TComponent component)
            where TComponent : ModelComponentBase
        {
            // The same instance passed in is stored and returned.
            ComponentsModels.Add(id, component);
            return component;
        }

        public TComponent Get<TComponent>(string id) where TComponent : ModelComponentBase
        {
            // An entry of another type makes this cast throw InvalidCastException.
            return (TComponent) ComponentsModels[id];
        }
    }

    public static class ModelsComponentContainerExtensions
    {
        public static TComponent Registry<TComponent>(this ModelsComponentContainer container, string id)
            where TComponent : ModelComponentBase, new()
        {
            // Builds a fresh component with its parameterless constructor.
            return container.RegistryComponent(id, new TComponent());
        }
        
        public static void AttentionMarker(this ModelsComponentContainer container, string id)
        {
            // The key is always "attentionMarkerId"; the id argument becomes the text value, with
            // null stored as an empty string.
            container.Registry<ModelComponentText>("attentionMarkerId").Text.Value = id ?? "";
        }
        
        public static ModelComponentText Text(this ModelsComponentContainer container, string id)
        {
            // Like the other typed helpers below, creates a new component of its type and
            // registers it under id.
            return container.RegistryComponent(id, new ModelComponentText());
        }

        public static ModelComponentBool Bool(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentBool());
        }

        public static ModelComponentClicked Clicked(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentClicked());
        }

        public static ModelComponentImage Image(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentImage());
        }

        public static ModelComponentDictionaryComponentsContainer Container(this ModelsComponentContainer container,
            string id)
        {
            return container.RegistryComponent(id, new ModelComponentDictionaryComponentsContainer());
        }

        public static ModelComponentFloat Float(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentFloat());
        }

        public static ModelComponentColor Color(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentColor());
        }

        public static ModelComponentTimer Timer(this ModelsComponentContainer container, string id)
        {
            return container.RegistryComponent(id, new ModelComponentTimer());
        }

        public static TWidget Widget<TWidget>(this GuiControllersComponentContainer container, string id)
            where TWidget : IGuiControllerComponent, new()
        {
            // Unlike the others, registers a new controller in a GuiControllersComponentContainer
            // rather than a model.
            return container.RegistryComponent(id, new TWidget());
        }
    }
}
