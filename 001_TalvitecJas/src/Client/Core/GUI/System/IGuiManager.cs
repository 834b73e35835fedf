/*
 * Central GUI manager contract: it opens dialogs from a ViewDescription, closes the current dialog
 * or all of them, creates standalone widgets, swaps the Zenject DiContainer used for creation and
 * toggles visibility per UILayers layer. The eight generic CreateDialog overloads cover every
 * combination of three optional inputs: a caller-supplied model, controller init params and view
 * init params. Each generic overload ties the controller, view and model types to the same TModel,
 * and every resourcesContext parameter defaults to the same string constant.
 */
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using System;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public interface IGuiManager
    {
        /// <summary>
        /// Simplest form, with no model argument; the new() constraint on TModel makes it possible
        /// to construct the model.
        /// </summary>
        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options, string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();


        /// <summary>
        /// Adds controller init params only; across the overloads the order is always options,
        /// controller params, view params, then resource context.
        /// </summary>
        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options,
            GUIControllerInitialParams controllerInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options,
            GUIViewInitialParams viewInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        /// <summary>
        /// Takes both kinds of init params, making it the fullest of the overloads without a model
        /// argument.
        /// </summary>
        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, ShowDialogOptions options,
            GUIControllerInitialParams controllerInitParams,
            GUIViewInitialParams viewInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        /// <summary>
        /// The model-taking forms mirror the four above, with the caller's TModel instance inserted
        /// right after viewDescription.
        /// </summary>
        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options, string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options,
            GUIControllerInitialParams controllerInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options,
            GUIViewInitialParams viewInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        TController CreateDialog<TController, TView, TModel>(ViewDescription viewDescription, TModel model, ShowDialogOptions options,
            GUIControllerInitialParams controllerInitParams,
            GUIViewInitialParams viewInitParams,
            string resourcesContext = "commonUiResourceContext")
            where TController : GUIControllerBase<TModel>, new()
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase, new();

        /// <summary>
        /// Non-generic form that picks the controller and model by Type at run time; it takes no
        /// view type or init params and returns the controller as IGuiViewController.
        /// </summary>
        IGuiViewController CreateDialog(Type controllerType, Type modelType, ViewDescription viewDescription, ShowDialogOptions options, string resourcesContext = "commonUiResourceContext");

        /// <summary>
        /// Widgets take only a description and a resource context; TWidget must be a MonoBehaviour
        /// with a public parameterless constructor.
        /// </summary>
        TWidget CreateWidget<TWidget>(ViewDescription viewDescription, string resourcesContext = "commonUiResourceContext")
            where TWidget : MonoBehaviour, new();

        void CloseCurrentDialog();
        void CloseAll();

        /// <summary>
        /// SetOverrideContainer and ClearOverrideContainer form a pair around a Zenject DiContainer
        /// override.
        /// </summary>
        void SetOverrideContainer(DiContainer container);
        void ClearOverrideContainer();

        void SetVisibleLayer(UILayers layer, bool visible);
    }

    /// <summary>
    /// Names two modes for stacking dialogs, Cascade and HidePrevious.
    /// </summary>
    public enum ShowDialogMode
    {
        Cascade,
        HidePrevious
    }

    /// <summary>
    /// Screen cache contract that exposes only SetActive.
    /// </summary>
    public interface ICacheScreen
    {
        void SetActive(bool isActive);
    }

    /// <summary>
    /// Layers with explicit values 0 to 8; SetVisibleLayer addresses one layer per call.
    /// </summary>
    public enum UILayers
    {
        Screen = 0,
        Dialog = 1,
        Modal = 2,
        Tutorial = 3,
        Loading = 4,
        Error = 5,
        Widget = 6,
        System = 7,
        Squad = 8
    }
}
