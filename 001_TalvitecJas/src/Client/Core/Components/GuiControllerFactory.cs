/*
 * Makes the base controller's inner-controller creation and removal callable as public methods, so
 * other code can build child GUI controllers through this factory. The generic overloads fill in
 * defaults: the parameterless one builds a new TModel, the model-only one passes null params.
 * Removal is forwarded unchanged.
 */
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.UI.GuiSystem;
using System;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllerFactory : GuiControllerShooterBase<ViewModelGuiBase>
    {
        public IProcessAggregator ProcessAggregator => aib; 

        public TController CreateInnerController<TController, TModel>()
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new() => CreateInnerController<TController, TModel>(new TModel());

        /// <summary>
        /// Passes default for TModel as the model rather than a new TModel, unlike the
        /// parameterless overload.
        /// </summary>
        public TController CreateInnerController<TController, TModel>(GUIControllerInitialParams controllerInitParams)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new() => base.CreateInnerController<TController, TModel>(default, controllerInitParams);

        public TController CreateInnerController<TController, TModel>(TModel model)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new() => base.CreateInnerController<TController, TModel>(model, null);

        public TController CreateInnerController<TController, TModel>(TModel model, GUIControllerInitialParams controllerInitParams)
            where TController : GUIControllerBase<TModel>, new()
            where TModel : ViewModelGuiBase, new() => base.CreateInnerController<TController, TModel>(model, controllerInitParams);

        /// <summary>
        /// Non-generic form for controller and model types known only at runtime.
        /// </summary>
        public IGuiViewController CreateInnerController(Type controllerType, Type modelType, GUIControllerInitialParams controllerInitParams) =>
            base.CreateInnerController(controllerType, modelType, controllerInitParams);

        public void RemoveInnerController(IGuiViewController controller)
            => base.RemoveInnerController(controller);
    }
}
