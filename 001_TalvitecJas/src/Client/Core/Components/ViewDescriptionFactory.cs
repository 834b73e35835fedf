/*
 * Abstract MonoBehaviour that builds a ViewDescription from an id and a model container.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class ViewDescriptionFactory : MonoBehaviour
    {
        public abstract ViewDescription GetViewDescription(string id, ModelsComponentContainer model);
    }
}
