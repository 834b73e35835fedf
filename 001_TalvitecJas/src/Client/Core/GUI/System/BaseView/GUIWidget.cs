/*
 * Abstract base for GUI widgets built on Unity's MonoBehaviour: visibility switches the whole
 * GameObject on or off, and subclasses define how children are attached and how the widget is set
 * up with its parent, model, layer and factory.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System.BaseView
{
    public abstract class GUIWidget : MonoBehaviour
    {
        public virtual void SetActive(bool active) => gameObject.SetActive(active);

        public abstract void AddChild(GameObject target, GameObject pivot);

        public abstract void AddChild(GameObject target, Transform pivot);

        public abstract void Init(IGuiView parent,
            ViewModelGuiBase model,
            UILayers layer,
            bool isDynamicCreated,
            GuiFactory guiFactory,
            GUIViewInitialParams initParams,
            string resourcesContext);
    }
}
