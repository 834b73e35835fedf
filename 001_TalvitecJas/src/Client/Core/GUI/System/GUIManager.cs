/*
 * Front end for opening and closing dialogs and widgets. It builds a factory from the shared
 * context and forwards nearly every call to it. The CreateDialog overloads differ only in which of
 * model, controller params and view params they take. Parameters that are left out become null,
 * and a missing model becomes a fresh instance of the model type. Every generic overload ends in
 * the six-argument form, which hands off to the factory. The manager itself also sets or clears
 * the factory context's override container and shows or hides whole layer roots.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class GUIManager : IGuiManager
    {
        protected GUIManagerContext _context { get; }
        /// <summary>
        /// Built once in the constructor; every create, close and lookup call below goes through
        /// this instance.
        /// </summary>
        protected GuiFactory _guiFactory { get; }

        public GUIManager(GUIManagerContext context)
        {
            _context = context;
            _guiFactory = new GuiFactory(_context);
        }
        
        /// <summary>
        /// Shortest form: a new TModel, and null for both controller and view params.
        /// </summary>
        public TController CreateDialog<TController, TView, TModel>(ViewDescription  viewDescription, ShowDialogOptions options, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, null, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options, GUIControllerInitialParams controllerInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, controllerInitParams, null, resourcesContext);
        }
        
        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options, GUIViewInitialParams viewInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, null, viewInitParams, resourcesContext);
        }
        
        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options, GUIControllerInitialParams controllerInitParams, GUIViewInitialParams viewInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, controllerInitParams, viewInitParams, resourcesContext);
        }
        
        
        /// <summary>
        /// From here on the overloads use the model the caller supplies instead of creating one.
        /// The remaining arguments map onto the final overload the same way as above.
        /// </summary>
        public TController CreateDialog<TController, TView, TModel>(ViewDescription  viewDescription, TModel model, ShowDialogOptions options, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, null, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options, GUIControllerInitialParams controllerInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, controllerInitParams, null, resourcesContext);
        }
        
        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options, GUIViewInitialParams viewInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, null, viewInitParams, resourcesContext);
        }
        
        /// <summary>
        /// Every generic overload ends here, so any change to how dialogs are built belongs in the
        /// factory call.
        /// </summary>
        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options, GUIControllerInitialParams controllerInitParams, GUIViewInitialParams viewInitParams, string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            
            return _guiFactory.CreateDialog<TController, TView, TModel>(viewDescription, model, options, controllerInitParams, viewInitParams, resourcesContext);
        }

        /// <summary>
        /// Non-generic path for types known only at run time. It takes no model instance and no
        /// init params, so those are left to the factory.
        /// </summary>
        public IGuiViewController CreateDialog(Type controllerType, Type modelType, ViewDescription viewDescription, ShowDialogOptions options, string resourcesContext)
        {
            return _guiFactory.CreateDialog(controllerType, modelType, viewDescription, options, resourcesContext);
        }
        /// <summary>
        /// Only the prefab path is taken from the description; its other fields are not used here.
        /// </summary>
        public TWidget CreateWidget<TWidget>(ViewDescription  viewDescription, string resourcesContext) where TWidget : MonoBehaviour, new()
        {
            return _guiFactory.CreateWidget<TWidget>(viewDescription.PathToPrefab, resourcesContext);
        }

        public void CloseCurrentDialog()
        {
            _guiFactory.CloseCurrentGuiController();
        }

        public void CloseAll()
        {
            _guiFactory.CloseAll();
        }

        /// <summary>
        /// The value stays set until ClearOverrideContainer runs or another container replaces it.
        /// </summary>
        public void SetOverrideContainer(DiContainer container)
        {
            _guiFactory.Context.OverrideContainer = container;
        }
        
        
        public void ClearOverrideContainer()
        {
            _guiFactory.Context.OverrideContainer = null;
        }

        /// <summary>
        /// Returns whatever entry the factory reports as current; this method adds no filtering of
        /// its own.
        /// </summary>
        public DialogHistoryContainer GetCurrentView(List<string> ignoreList)
        {
            return _guiFactory.GetCurrentView(ignoreList);
        }

        public void SetVisibleLayer(UILayers layer, bool visible)
        {
            var root = _context.GameObjectRefs.GetRoot(layer);
            // A layer without a root object is skipped without error. Hiding a root only
            // deactivates its GameObject, so dialogs under it remain in the history model.
            if (root != null)
            {
                root.gameObject.SetActive(visible);
            }
        }
    }
}
