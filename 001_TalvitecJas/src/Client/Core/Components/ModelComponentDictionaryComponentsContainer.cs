/*
 * A model component wrapping an observable dictionary of component containers keyed by string. It
 * comes with a helper that rebuilds the dictionary from any collection.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentDictionaryComponentsContainer : ModelComponentBase
    {
        public NotifierDictionary<string, ModelsComponentContainer> Model { get; } =
            new NotifierDictionary<string, ModelsComponentContainer>();
    }

    public static class ModelComponentDictionaryComponentsContainerExtensions
    {
        public static void FillWith<TElement>(this ModelComponentDictionaryComponentsContainer container,
            IEnumerable<TElement> collection, Func<TElement, string> keySelector,
            Action<string, ModelsComponentContainer, TElement> initializationProcess)
        {
            // The dictionary is cleared first, so listeners see one clear followed by one add per
            // element. Each container is initialized before it is added, so add handlers receive
            // it fully set up.
            container.Model.Clear();
            foreach (var element in collection)
            {
                var model = new ModelsComponentContainer();
                var key = keySelector.Invoke(element);
                initializationProcess.Invoke(key, model, element);
                container.Model.Add(key, model);
            }
        }
    }
}
