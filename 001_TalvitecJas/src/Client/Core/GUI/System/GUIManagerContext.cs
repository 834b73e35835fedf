/*
 * Groups the services that a GUI manager and its factory share: the view creator and resolver, the
 * visualiser, the scene object references and the dependency container. Everything is fixed at
 * construction except the override container, which GUIManager sets and clears at run time.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.GUIGameObjectsReferences;
using Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser;
using Talvitec.Jas.Client.UI;
using Zenject;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class GUIManagerContext
    {
        public GUIManagerContext(IGuiViewCreator viewCreator,IGuiViewResolver viewResolver, AbstractGUIVisualiser visualiser, BaseGUIGameObjectReference gameObjectRefs, DiContainer container)
        {
            Visualiser = visualiser;
            ViewCreator = viewCreator;
            ViewResolver = viewResolver;
            GameObjectRefs = gameObjectRefs;
            Container = container;
        }

        public AbstractGUIVisualiser Visualiser { get; }
        public IGuiViewCreator ViewCreator { get; }
        public IGuiViewResolver ViewResolver { get; }
        public BaseGUIGameObjectReference GameObjectRefs { get; }
        public DiContainer Container { get; }
        /// <summary>
        /// Starts as null and becomes null again after ClearOverrideContainer.
        /// </summary>
        public DiContainer OverrideContainer { get; set; }
    }
}
