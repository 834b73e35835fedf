/*
 * Builds GUI dialogs as controller and view pairs and tracks them in a history model shared with
 * the visualiser. A dialog is made by creating and initialising the controller, building the view
 * from the controller's view model, moving the view's object tree to the "UI" layer, and recording
 * both in a history entry. Each controller is subscribed to OnClose, so a close uninitialises the
 * controller and view and removes the entry; CloseAll and CloseCurrentGuiController end dialogs
 * directly. Prefab resolution, instantiation and disposal go through the context's view resolver
 * and view creator, and injection through its container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.Exceptions;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using UnityEngine;
using Zenject;
using Widget = UnityEngine.MonoBehaviour;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class GuiFactory : IDependencyInjector
    {
        /// <summary>
        /// Single history of open dialogs, with the newest entry last; every create and close path
        /// reads or changes it.
        /// </summary>
        private readonly GUIHistoryModel _historyModel;

        /// <summary>
        /// The camera comes from the visualiser's scene reference component.
        /// </summary>
        public Camera UiCamera => Context.Visualiser.UICamera;

        public GUIManagerContext Context { get; }

        public GuiFactory(GUIManagerContext context)
        {
            Context = context;
            _historyModel = new GUIHistoryModel();
            // The visualiser gets the same history instance this factory updates, so it sees every
            // dialog added or removed here.
            Context.Visualiser.Init(_historyModel);
        }

        /// <summary>
        /// Walks the history from the newest entry toward the oldest and returns the first entry
        /// whose prefab path is not in ignoreList. For example, with history A, B, C and ignoreList
        /// holding C's path, C is skipped and B is returned. ignoreList must not be null.
        /// </summary>
        public DialogHistoryContainer GetCurrentView(List<string> ignoreList)
        {
            LinkedListNode<DialogHistoryContainer> node = _historyModel.AllControllersHistory.History.Last;
            while (true)
            {
                if (node == null)
                {
                    // Reached when the history is empty or every entry is ignored.
                    throw new ArgumentException(string.Format("Not find LastView ignoreElems:{0}", ignoreList.Count));
                }
                bool isIgnore = false;
                foreach (string elem in ignoreList)
                {
                    if (node.Value.ViewDescription.PathToPrefab == elem)
                    {
                        isIgnore = true;
                        break;
                    }
                }
                if (isIgnore)
                {
                    node = node.Previous;
                    continue;
                }
                return node.Value;
            }
        }

        public LinkedList<DialogHistoryContainer> GetHistory()
        {
            // Returns the live list rather than a copy, so later creates and closes show up in it,
            // and any change a caller makes alters the factory's own history.
            return _historyModel.AllControllersHistory.History;
        }

        /// <summary>
        /// The shorter overloads supply a fresh TModel and null for the omitted initial params,
        /// then forward to the full overload.
        /// </summary>
        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    ShowDialogOptions options,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, null, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    ShowDialogOptions options,
                                                                    GUIControllerInitialParams controllerInitParams,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, controllerInitParams, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    ShowDialogOptions options,
                                                                    GUIViewInitialParams viewInitParams,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, new TModel(), options, null, viewInitParams, resourcesContext);
        }


        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    TModel model,
                                                                    ShowDialogOptions options,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, null, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                 TModel model,
                                                 ShowDialogOptions options,
                                                 GUIControllerInitialParams controllerInitParams,
                                                 string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, controllerInitParams, null, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    TModel model,
                                                                    ShowDialogOptions options,
                                                                    GUIViewInitialParams viewInitParams,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateDialog<TController, TView, TModel>(viewDescription, model, options, null, viewInitParams, resourcesContext);
        }

        public TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription,
                                                                    TModel model,
                                                                    ShowDialogOptions options,
                                                                    GUIControllerInitialParams controllerInitParams,
                                                                    GUIViewInitialParams viewInitParams,
                                                                    string resourcesContext)
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            // The controller is created first with no parent and is initialised here with the
            // passed model.
            TController GUIController = CreateController<TController, TModel>(null, model, controllerInitParams, resourcesContext);
            // The view receives the controller's ViewModel rather than the model argument, so both
            // share whatever model the controller holds after Init; the cast requires that model
            // to be a TModel.
            TView GUIView = CreateView<TView, TModel>(viewDescription, null, (TModel)GUIController.ViewModel, options.Layer, viewInitParams, resourcesContext);
            var historyContainer = new DialogHistoryContainer(viewDescription, GUIController, GUIView, options);
            // Recorded only after both parts are built; from here GetCurrentView, the close paths
            // and CloseAll can find the entry.
            _historyModel.AddHistory(historyContainer);
            return GUIController;
        }

        /// <summary>
        /// Variant for types known only at runtime; it uses the non-generic CreateController, which
        /// gives the controller no initial params and does not pass it resourcesContext, while the
        /// view still receives it.
        /// </summary>
        public IGuiViewController CreateDialog(Type controllerType,
                                               Type modelType,
                                               ViewDescription viewDescription,
                                               ShowDialogOptions options,
                                               string resourcesContext)
        {
            IGuiViewController GUIController = CreateController(null, controllerType, modelType, null);
            IGuiView GUIView = CreateView(viewDescription, null, GUIController.ViewModel, options.Layer, null, resourcesContext);
            var historyContainer = new DialogHistoryContainer(viewDescription, GUIController, GUIView, options);
            _historyModel.AddHistory(historyContainer);
            return GUIController;
        }

        public TController CreateController<TController, TModel>(IGuiViewController parent)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            // Shorthand that builds a controller with a fresh model and no initial params.
            return CreateController<TController, TModel>(parent, new TModel());
        }

        public TController CreateController<TController, TModel>(IGuiViewController parent,
                                                                 TModel model)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            return CreateController<TController, TModel>(parent, model, null);
        }

        /// <summary>
        /// Creates and initialises a controller only: no view is built and no history entry is
        /// added, so the close handler ignores it unless a dialog entry holds it.
        /// </summary>
        public TController CreateController<TController, TModel>(IGuiViewController parent,
                                                                 TModel model,
                                                                 GUIControllerInitialParams controllerInitParams,
                                                                 string resourcesContext = null)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new()
        {
            var controller = new TController();
            // Only controllers implementing the resource-context interface receive
            // resourcesContext, and they get it before Init so it is already set there.
            if (controller is IGuiViewControllerWithResourceContext ctxGUIController)
            {
                ctxGUIController.SetResourceContext(resourcesContext);
            }
            // Subscribed before Init, so an OnClose raised during Init already reaches the
            // handler.
            controller.OnClose += HandleControllerClose;
            controller.Init(parent, model, this, controllerInitParams);
            return controller;
        }

        public IGuiViewController CreateController(IGuiViewController parent,
                                                   Type controllerType,
                                                   Type modelType,
                                                   GUIControllerInitialParams controllerInitParams)
        {
            // Both types need public parameterless constructors; the casts throw
            // InvalidCastException if controllerType is not an IGuiViewController or modelType is
            // not a ViewModelGuiBase.
            var controller = (IGuiViewController)Activator.CreateInstance(controllerType);
            var model = (ViewModelGuiBase)Activator.CreateInstance(modelType);

            controller.OnClose += HandleControllerClose;
            controller.Init(parent, model, this, controllerInitParams);
            return controller;
        }


        /// <summary>
        /// Instantiates the resolved prefab as TView and initialises it as a dynamically created
        /// view; no history entry is made.
        /// </summary>
        public TView CreateView<TView, TModel>(ViewDescription viewDescription,
                                               IGuiView parent,
                                               TModel model,
                                               UILayers layer,
                                               GUIViewInitialParams viewInitialParams,
                                               string resourcesContext)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            // The prefab path is taken from the resolver's result, not from the argument directly.
            var description = Context.ViewResolver.GetViewDescription(viewDescription);
            TView view = CreateWidget<TView>(description.PathToPrefab, resourcesContext);
            InitView(view, parent, model, true, layer, viewInitialParams, resourcesContext);
            return view;
        }

        /// <summary>
        /// Same flow as the description overload, but it instantiates from a prefab reference, so
        /// no path is resolved and resourcesContext goes only to the view's Init.
        /// </summary>
        public TView CreateView<TView, TModel>(TView widgetPrefab,
                                               IGuiView parent, 
                                               TModel model,
                                               UILayers layer,
                                               GUIViewInitialParams viewInitialParams,
                                               string resourcesContext)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            TView view = CreateWidget<TView>(widgetPrefab);
            InitView(view, parent, model, true, layer, viewInitialParams, resourcesContext);
            return view;
        }

        /// <summary>
        /// Public so a view that already exists can be initialised with isDynamicCreated set by the
        /// caller; the factory's own create methods always pass true.
        /// </summary>
        public void InitView<TView, TModel>(TView view,
                                            IGuiView parent,
                                            TModel model,
                                            bool isDynamicCreated,
                                            UILayers layer,
                                            GUIViewInitialParams viewInitialParams,
                                            string resourcesContext)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            // The whole object tree is moved to the UI layer before the view's Init runs.
            SetLayerView(view);
            view.Init(parent, model, layer, isDynamicCreated, this, viewInitialParams, resourcesContext);
        }

        public void Inject(object target)
        {
            // Uses the override container when one is set, otherwise the context's default
            // container.
            GetCurrentContainer().Inject(target);
        }

        /// <summary>
        /// Untyped counterpart of the prefab overload.
        /// </summary>
        public IGuiView CreateView(GUIWidget widgetPrefab,
                                   IGuiView parent,
                                   ViewModelGuiBase model,
                                   UILayers layer,
                                   GUIViewInitialParams viewInitialParams,
                                   string resourcesContext)
        {
            GUIWidget view = CreateWidget<GUIWidget>(widgetPrefab);
            SetLayerView(view);
            view.Init(parent, model, layer, true, this, viewInitialParams, resourcesContext);
            // Init has already run at this point; the returned value is null if the widget does
            // not implement IGuiView.
            return view as IGuiView;
        }

        /// <summary>
        /// Untyped counterpart of the description overload, used by the runtime-typed CreateDialog.
        /// </summary>
        public IGuiView CreateView(ViewDescription viewDescription,
                                   IGuiView parent,
                                   ViewModelGuiBase model,
                                   UILayers layer,
                                   GUIViewInitialParams viewInitialParams,
                                   string resourcesContext)
        {
            var description = Context.ViewResolver.GetViewDescription(viewDescription);

            // Instantiates as a plain MonoBehaviour, then takes the first component on the same
            // GameObject that implements IGuiView.
            IGuiView view = (IGuiView)CreateWidget<MonoBehaviour>(description.PathToPrefab, resourcesContext).GetComponent(typeof(IGuiView));
            if (view == null)
            {
                throw new ExceptionGUIManager("Requested view type not found at widget.");
            }

            // The component found must also derive from GUIWidget, or this cast throws
            // InvalidCastException.
            SetLayerView((GUIWidget)view);
            view.Init(parent, model, layer, true, this, viewInitialParams, resourcesContext);
            return view;
        }

        public void CloseAll()
        {
            // Controllers and views are uninitialised here. The close handler is detached first,
            // so an OnClose raised during Uninit does not remove entries while this loop
            // enumerates the list.
            foreach (DialogHistoryContainer element in _historyModel.AllControllersHistory.History)
            {
                element.Controller.OnClose -= HandleControllerClose;
                element.Controller.Uninit();
                element.View.Uninit();
            }
            // Entries are removed in one step after the loop, since nothing inside the loop
            // removes them.
            _historyModel.ClearAllHistory();
        }

        /// <summary>
        /// Closes the newest history entry and does nothing when the history is empty.
        /// </summary>
        public void CloseCurrentGuiController()
        {
            if (_historyModel.AllControllersHistory.History.Count > 0)
            {
                DialogHistoryContainer dialogHistoryContainer = _historyModel.AllControllersHistory.History.Last.Value;
                CloseGuiController(dialogHistoryContainer.Controller);
            }
        }

        private static void SetLayerView(GUIWidget guiView)
        {
            // Applies the project's layer named "UI" to the widget and all of its descendants.
            SetLayer(guiView.gameObject, LayerMask.NameToLayer("UI"));
        }

        /// <summary>
        /// Depth-first recursion over the Transform hierarchy that reads the child count once per
        /// level; inactive children are included because GetChild does not filter by active state.
        /// </summary>
        private static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0, imax = t.childCount; i < imax; ++i)
            {
                SetLayer(t.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// Creates a widget from a named prefab through the view creator in the given resource
        /// context.
        /// </summary>
        public TWidget CreateWidget<TWidget>(string widgetName, string resourcesContext) where TWidget : Widget
        {
            // Rejects a null or empty name before the view creator is reached.
            if (String.IsNullOrEmpty(widgetName))
            {
                throw new ExceptionGUIManager("Requested widget can not be null or empty");
            }
            TWidget widget = Context.ViewCreator.Create<TWidget>(widgetName, resourcesContext);
            // Activated after creation, so a prefab stored inactive still yields an active
            // instance.
            widget.gameObject.SetActive(true);
            return widget;
        }

        public TWidget CreateWidget<TWidget>(TWidget widgetPrefab) where TWidget : Widget
        {
            TWidget widget = Context.ViewCreator.Create(widgetPrefab);
            widget.gameObject.SetActive(true);
            return widget;
        }


        /// <summary>
        /// Finds the history entry whose view is viewRoot, compared by reference, and asks the
        /// history model to update it; if no entry matches, nothing happens.
        /// </summary>
        public void AddInnerView(IGuiView viewRoot, GameObject viewGameObject)
        {
            DialogHistoryContainer historyContainer = null;
            foreach (DialogHistoryContainer element in _historyModel.AllControllersHistory.History)
            {
                if (element.View == viewRoot)
                {
                    historyContainer = element;
                    break;
                }
            }

            if (historyContainer != null)
            {
                _historyModel.UpdateHistory(historyContainer);
            }
        }

        /// <summary>
        /// Closes one dialog by its controller: it finds the history entry, uninitialises the
        /// controller and then its view, and removes the entry; a controller with no entry is left
        /// untouched.
        /// </summary>
        private void CloseGuiController(IGuiViewController controller)
        {
            DialogHistoryContainer historyContainer = (from currentHistory in _historyModel.AllControllersHistory.History
                                                       where currentHistory.Controller == controller
                                                       select currentHistory).FirstOrDefault();

            if (historyContainer != null)
            {

                controller.Uninit();
                historyContainer.View.Uninit();
                _historyModel.RemoveHistory(historyContainer);
            }
        }

        private void HandleControllerClose(object sender, EventArgs eventArgs)
        {
            var controller = sender as IGuiViewController;
            if (controller != null)
            {
                // Detaches itself first, so a later OnClose from the same controller no longer
                // reaches this handler; a sender that is not a controller throws
                // ExceptionGUIManager instead.
                controller.OnClose -= HandleControllerClose;
                CloseGuiController(controller);
            }
            else
            {
                throw new ExceptionGUIManager(string.Format("Close GuiController. Sender is not {0}. Sender: {1}", typeof(IGuiViewController), sender));
            }
        }

        private DiContainer GetCurrentContainer()
        {
            return Context.OverrideContainer ?? Context.Container;
        }

        public void DisposeView(IGuiView guiView)
        {
            // Hands the view's widget component to the view creator for disposal; the history is
            // not changed, so a view still recorded in a dialog entry keeps its entry.
            Context.ViewCreator.DisposeItem(guiView.WidgetComponent);
        }
    }
}
