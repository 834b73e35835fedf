/*
 * Builds a ViewDescription from the text of a model component found under a serialized id, and
 * throws when the entry is missing or is not a text component.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ViewDescriptionFactoryFromModel : ViewDescriptionFactory
    {
        [SerializeField] private string componentId = "viewDescription";

        public override ViewDescription GetViewDescription(string id, ModelsComponentContainer model)
        {
            if (model.ComponentsModels.TryGetValue(componentId, out var component))
            {
                if (component is ModelComponentText text)
                {
                    return ViewDescription.Create(text.Text.Value);
                }
                else
                {
                    // Both error messages include the GameObject name so the misconfigured object
                    // can be found in the scene.
                    throw new InvalidTypeException($"GameObject: '{gameObject.name}'. component must be 'ModelComponentText' type");
                }
            }
            else
            {
                throw new KeyNotFoundException($"GameObject: '{gameObject.name}' . {this}. not found component with id: '{componentId}'");
            }
        }
    }
}
