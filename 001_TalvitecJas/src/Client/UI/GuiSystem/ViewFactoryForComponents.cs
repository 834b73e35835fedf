/*
 * Exposes the view-creation and view-management calls of its base view class as public methods, so
 * code holding this object can build, attach and remove child views for components. Each member
 * passes its arguments unchanged to the base member of the same name. Because the members use new,
 * they hide rather than override. These public versions are reached only through a reference typed
 * as this class.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public class ViewFactoryForComponents : GuiViewShooterBase<GuiModelShooterBase>
    {
        /// <summary>
        /// Hands a coroutine enumerator to the base's ProcessAggregator and returns the processor
        /// handle it gives back.
        /// </summary>
        public ICoroutineProcessor RegisterIEnumerateProcessor(System.Collections.IEnumerator ienumerator)
        {
            return ProcessAggregator.RegisterIEnumerateProcessor(ienumerator);
        }
        
        /// <summary>
        /// The typed overloads return TView directly. Their constraints repeat the ones needed for
        /// the base generic call to compile.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(ViewDescription viewDescription, TModel model, GUIViewInitialParams viewInitialParams)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewDescription, model, viewInitialParams);
        }
        
        /// <summary>
        /// Создать вью
        /// </summary>
        public new IGuiView CreateInnerView(GUIWidget widgetPrefab, ViewModelGuiBase model, Transform pivot, GUIViewInitialParams viewInitialParam)
        {
            return base.CreateInnerView(widgetPrefab, model, pivot, viewInitialParam);
        }

        /// <summary>
        /// Builds the view from a view prefab instead of a description.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(TView viewPrefab, TModel model, GUIViewInitialParams viewInitialParams) where TView : ViewGuiBase<TModel> where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewPrefab, model, viewInitialParams);
        }

        /// <summary>
        /// Adds a new() constraint on TView, so only views with a public parameterless constructor
        /// can be passed.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(ViewDescription viewDescription, TModel model) where TView : ViewGuiBase<TModel>, new() where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewDescription, model);
        }

        /// <summary>
        /// Untyped form, which returns the view only as IGuiView.
        /// </summary>
        public new IGuiView CreateInnerView(ViewDescription viewDescription, ViewModelGuiBase model)
        {
            return base.CreateInnerView(viewDescription, model);
        }

        /// <summary>
        /// Takes both a pivot transform and initial params.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(ViewDescription viewDescription, TModel model,
            Transform pivot, GUIViewInitialParams viewInitialParams)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewDescription, model, pivot, viewInitialParams);
        }

        /// <summary>
        /// Pivot variant without initial params, again limited to TView types with a parameterless
        /// constructor.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(ViewDescription viewDescription, TModel model,
            Transform pivot)
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewDescription, model, pivot);
        }

        /// <summary>
        /// Prefab-based pivot variant.
        /// </summary>
        public new TView CreateInnerView<TView, TModel>(TView viewPrefab, TModel model,
            Transform pivot)
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase
        {
            return base.CreateInnerView<TView, TModel>(viewPrefab, model, pivot);
        }

        /// <summary>
        /// Untyped pivot variant.
        /// </summary>
        public new IGuiView CreateInnerView(ViewDescription viewDescription,
            ViewModelGuiBase model, Transform pivot)
        {
            return base.CreateInnerView(viewDescription, model, pivot);
        }

        /// <summary>
        /// Unmanaged views are plain MonoBehaviours created without a view model, and
        /// RemoveInnerUnmanagedView is their counterpart for removal.
        /// </summary>
        public new TView CreateInnerUnmanagedView<TView>(ViewDescription viewDescription)
            where TView : MonoBehaviour, new()
        {
            return base.CreateInnerUnmanagedView<TView>(viewDescription);
        }

        /// <summary>
        /// Same as the variant above, with the view placed under the given pivot.
        /// </summary>
        public new TView CreateInnerUnmanagedView<TView>(ViewDescription viewDescription, Transform pivot)
            where TView : MonoBehaviour, new()
        {
            return base.CreateInnerUnmanagedView<TView>(viewDescription, pivot);
        }

        /// <summary>
        /// Attaches a view that already exists instead of creating one.
        /// </summary>
        public new void AddInnerView<TView, TModel>(TView view, TModel model, GUIViewInitialParams viewInitialParams)
            where TView : ViewGuiBase<TModel>
            where TModel : ViewModelGuiBase
        {
            base.AddInnerView(view, model, viewInitialParams);
        }
        
        public new void AddInnerView<TView, TModel>(TView view, TModel model)
            where TView : ViewGuiBase<TModel>, new()
            where TModel : ViewModelGuiBase
        {
            // Passes null initial params to the three-argument overload of this class, which
            // forwards them to the base.
            AddInnerView<TView, TModel>(view, model, null);
        }
        
        /// <summary>
        /// Counterpart of the CreateInnerView and AddInnerView calls for managed views.
        /// </summary>
        public new void RemoveInnerView(IGuiView view)
        {
            base.RemoveInnerView(view);
        }

        /// <summary>
        /// Counterpart of CreateInnerUnmanagedView.
        /// </summary>
        public new void RemoveInnerUnmanagedView(MonoBehaviour view)
        {
            base.RemoveInnerUnmanagedView(view);
        }
    }
}
