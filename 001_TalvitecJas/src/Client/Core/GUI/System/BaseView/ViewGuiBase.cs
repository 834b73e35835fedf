/*
 * Base MonoBehaviour widget for a GUI view bound to a model of type TViewModel, forming a tree of
 * child views. Init checks the model, stores the parent, layer, parameters and resource context,
 * has the factory inject dependencies, and runs BeforeCustomInit, CustomInit and OnInit, setting
 * IsInited only at the end. Children made by the CreateInnerView overloads or attached with
 * AddInnerView share this view's layer and resource context and are recorded, so Uninit tears them
 * down after CustomUninit. A view that the factory created dynamically is handed back to the
 * factory for disposal at the end of its own Uninit.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.Exceptions;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
// ReSharper disable UnusedMember.Global
// ReSharper disable VirtualMemberNeverOverridden.Global
// ReSharper disable StaticMemberInGenericType

namespace Talvitec.Jas.Client.Core.GUI.System.BaseView
{
	public abstract class ViewGuiBase<TViewModel> : GUIWidget, IGuiView where TViewModel : ViewModelGuiBase
	{
		public event EventHandler OnCloseClick;
		protected event Action OnUninit;
		protected event Action OnInit;
		
		/// <summary>
		/// The same EventArgs instance is reused for every close click.
		/// </summary>
		private readonly EventArgs _closeClickArgs = new EventArgs();
		public void FireEventClose() { OnCloseClick?.Invoke( this, _closeClickArgs ); }

		/// <summary>
		/// Child views owned by this view; each is uninitialized with it, and RemoveInnerView only
		/// accepts views listed here.
		/// </summary>
		private readonly List<IGuiView> _innerViews = new List<IGuiView>();
		
		public TViewModel ViewModel
		{
			// Reads null when the stored model is not a TViewModel, and Init relies on this to
			// reject wrongly typed models.
			get => _viewModel as TViewModel;
			private set => _viewModel = value;
		}

		public IGuiView Parent { get; private set; }

		private bool IsInited { get; set; }

		protected GuiFactory _guiFactory;
		private ViewModelGuiBase _viewModel;

		private GUIViewInitialParams _initParams;
		private string _resourcesContext;
		
		public override void Init( IGuiView parent, ViewModelGuiBase model, UILayers layer, bool isDynamicCreated, GuiFactory guiFactory, GUIViewInitialParams initParams = null, string resourcesContext = null )
		{
			// A second Init on an initialized view is ignored, so the view keeps its first model
			// and parent.
			if ( IsInited ) { return; }
			
			_viewModel = model;
			if ( _viewModel == null ) { throw new ExceptionGUIManager( "View model = NULL. View type: " + GetType().Name ); }
			
			// Example: a view whose TViewModel is a derived model, given a plain ViewModelGuiBase,
			// stores it, but ViewModel reads null. Init then throws with an inner
			// InvalidCastException.
			if ( ViewModel == null )
			{
				var message = "View type: '" + GetType().Name + "', can work only '" + typeof( TViewModel ).Name + "' type and his derived types. " + "Current set type: " + _viewModel.GetType().Name;
				var exception = new InvalidCastException( message );
				throw new ExceptionGUIManager( "Can not work with this type ViewModel", exception );
			}

			_resourcesContext = resourcesContext;
			Parent         = parent;
			_initParams    = initParams;
			Layer          = layer;
			IsDynamicCreated = isDynamicCreated;

			_guiFactory = guiFactory;
			_guiFactory.Inject( this );

			BeforeCustomInit();
			// Exceptions from CustomInit are wrapped with the view type and GameObject name.
			// IsInited then stays false, so a later Init call runs the whole sequence again.
			try { CustomInit(); }
			catch ( Exception e ) { throw new ExceptionGUIManager( GetType().Name + ". " + gameObject.name + ". Exception in CustomInit", e ); }

			OnInit?.Invoke();
			
			// Set last, so Uninit only acts on views whose whole Init sequence finished.
			IsInited = true;
		}

		public void Uninit()
		{
			if ( !IsInited ) { return; }
			// CustomUninit runs first, while the model, parent and children are all still in
			// place.
			try { CustomUninit(); }
			catch ( Exception e ) { throw new ExceptionGUIManager( GetType().Name + ". Exception in CustomUninit", e ); }

			foreach ( var view in _innerViews ) { view.Uninit(); }
			_resourcesContext = null;
			_innerViews.Clear();
			_initParams = null;
			ViewModel   = null;
			Parent      = null;
			OnUninit?.Invoke();
			IsInited = false;

			// Only factory-created views are disposed here. Views attached through AddInnerView
			// are initialized with isDynamicCreated false, so this step keeps them.
			if ( IsDynamicCreated ) { _guiFactory.DisposeView( this ); }
		}


		public GameObject GetGameObject => gameObject;
		protected IGuiView Root
		{
			get
			{
				// Follows Parent links up to the view that has no parent. For a chain C to B to A,
				// Root on C returns A; a view with no parent returns itself.
				IGuiView view = this;
				while ( true ) 
				{
					if ( view.Parent == null )
					{
						break;
					}
					view = view.Parent;
				}
				return view;
			}
		}

		protected UILayers Layer { get; private set; }
		public bool IsDynamicCreated { get; private set; }

		public GUIWidget WidgetComponent => this;
		
		IEnumerable<IGuiView> IGuiView.InnerViews => _innerViews;
		protected virtual void BeforeCustomInit() { }

		#region Create views

		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase
		{
			// The factory gets this view as the parent plus this view's layer and resource
			// context, so children sit on the same layer and load from the same context.
			var view = _guiFactory.CreateView<TView, TModel>( viewDescription, this, model, Layer, viewInitialParams, _resourcesContext );
			_innerViews.Add( view );
			return view;
		}
		
		protected TView CreateInnerView<TView, TModel>( TView viewPrefab, TModel model, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase
		{
			var view = _guiFactory.CreateView<TView, TModel>( viewPrefab, this, model, Layer, viewInitialParams, _resourcesContext );
			_innerViews.Add( view );
			return view;
		}
		
		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase { return CreateInnerView<TView, TModel>( viewDescription, model, (GUIViewInitialParams) null ); }
		
		protected IGuiView CreateInnerView( ViewDescription viewDescription, ViewModelGuiBase model )
		{
			var view = _guiFactory.CreateView( viewDescription, this, model, Layer, null, _resourcesContext );
			_innerViews.Add( view );
			return view;
		}
		
		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model, Transform pivot, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase
		{
			var view = CreateInnerView<TView, TModel>( viewDescription, model, viewInitialParams );
			// The view is created and recorded first; then its GameObject and the pivot are passed
			// to AddChild.
			AddChild( view.gameObject, pivot );
			return view;
		}
		
		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model, Transform pivot )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase
		{
			var view = CreateInnerView<TView, TModel>( viewDescription, model );
			AddChild( view.gameObject, pivot );
			return view;
		}
		
		protected TView CreateInnerView<TView, TModel>( TView viewPrefab, TModel model, Transform pivot )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase
		{
			// Checked here so that a missing prefab is reported with this view's GameObject name
			// before the factory is called.
			if ( viewPrefab == null ) { throw new Exception( $"View: {gameObject.name}, try create innver view with NULL prefab" ); }
			
			// The same cast as above, choosing the initial-params overload over the pivot one.
			var view = CreateInnerView<TView, TModel>( viewPrefab, model, (GUIViewInitialParams) null );
			AddChild( view.gameObject, pivot );
			return view;
		}

		/// <summary>
		/// The only public creation method. Unlike the others, it takes any GUIWidget prefab and
		/// returns the untyped IGuiView.
		/// </summary>
		public IGuiView CreateInnerView( GUIWidget widgetPrefab, ViewModelGuiBase model, Transform pivot, GUIViewInitialParams viewInitialParam )
		{
			var view = _guiFactory.CreateView( widgetPrefab, this, model, Layer, viewInitialParam, _resourcesContext );
			_innerViews.Add( view );
			AddChild( view.GetGameObject, pivot );
			return view;
		}
		
		protected IGuiView CreateInnerView( ViewDescription viewDescription, ViewModelGuiBase model, Transform pivot )
		{
			var view = CreateInnerView( viewDescription, model );
			AddChild( view.WidgetComponent.gameObject, pivot );
			return view;
		}

		protected TView CreateInnerUnmanagedView<TView>( ViewDescription viewDescription ) where TView : MonoBehaviour, new()
		{
			// An EmptyView wrapper is created with this view's own model. The requested component
			// is then taken from the wrapper's GameObject and injected. The wrapper stays in the
			// child list, so it is uninitialized with this view and can be removed through
			// RemoveInnerUnmanagedView.
			var view = CreateInnerView<EmptyView, ViewModelGuiBase>( viewDescription, ViewModel );
			var monoBehaviour = view.GetComponent<TView>();
			_guiFactory.Inject( monoBehaviour );
			return monoBehaviour;
		}
		
		protected TView CreateInnerUnmanagedView<TView>( ViewDescription viewDescription, Transform pivot ) where TView : MonoBehaviour, new()
		{
			var view = CreateInnerView<EmptyView, ViewModelGuiBase>( viewDescription, ViewModel, pivot);
			var monoBehaviour = view.GetComponent<TView>();
			_guiFactory.Inject( monoBehaviour );
			return monoBehaviour;
		}

		#endregion //Create views


		#region Add views

		protected void AddInnerView<TView, TModel>( TView view, TModel model, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase
		{
			// An instance that is already in the child list is rejected before Init is called.
			if ( _innerViews.Contains( view ) ) { 
				throw new ExceptionGUIViewInitialize( this, view, "Trying add view already added to this view." ); 
			}
			// The existing instance is initialized directly with isDynamicCreated false, so its
			// Uninit never hands it to the factory for disposal. If it was already initialized,
			// Init returns without changing it.
			view.Init( this, model, Layer, false,  _guiFactory, viewInitialParams, _resourcesContext );
			_innerViews.Add( view );
		}
		
		protected void AddInnerView<TView, TModel>( TView view, TModel model )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase { AddInnerView( view, model, null ); }

		#endregion //Add views
		
		
		#region Init views


		protected void InitInnerView<TView, TModel>( TView view, TModel model, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase
		{
			// Only views already recorded as children and not yet initialized are accepted; both
			// checks run before the factory is called.
			if ( !_innerViews.Contains( view ) ) {
				throw new ExceptionGUIViewInitialize( this, view, "Trying inited view missing _innerViews list. " +
				                                                 "This instanse view must be created via CreateInnerView< TView >( ViewDescription viewDescription ) method" ); 
			}
			if ( view.IsInited ) {
				throw new ExceptionGUIViewInitialize( this, view, "Trying inited view already inited" );
			}
			
			// Initialization goes through the factory's InitView rather than a direct call to
			// Init.
			_guiFactory.InitView( view, this, model, true,  Layer, viewInitialParams, _resourcesContext );
		}
		
		protected void InitInnerView<TView, TModel>( TView view, TModel model )
			where TView : ViewGuiBase<TModel>
			where TModel : ViewModelGuiBase { InitInnerView( view, model, null ); }

		#endregion //Init views
		
		/// <summary>
		/// These two overloads take a GameObject pivot and forward its transform, so a null pivot
		/// throws before any view is created.
		/// </summary>
		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model, GameObject pivot, GUIViewInitialParams viewInitialParams )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase => CreateInnerView<TView, TModel>( viewDescription, model, pivot.transform, viewInitialParams );
		
		protected TView CreateInnerView<TView, TModel>( ViewDescription viewDescription, TModel model, GameObject pivot )
			where TView : ViewGuiBase<TModel>, new()
			where TModel : ViewModelGuiBase => CreateInnerView<TView, TModel>( viewDescription, model, pivot.transform );
		
		
		#region Create widget
		
		/// <summary>
		/// Builds the widget from only the description's prefab path and this view's resource
		/// context. No model, parent or layer is passed to the factory, yet the result is still
		/// recorded as a child.
		/// </summary>
		protected TView CreateInnerView<TView>( ViewDescription viewDescription )
			where TView : MonoBehaviour, IGuiView, new()
		{
			var view = _guiFactory.CreateWidget<TView>( viewDescription.PathToPrefab, _resourcesContext );
			_innerViews.Add( view );
			return view;
		}
		
		#endregion // Create widget
		
		#region Remove view

		protected void RemoveInnerView(IGuiView view)
		{
			if ( view == null ) { throw new ExceptionGUIManager( "Removed view can not be null. Owner viewType: " + GetType().Name ); }
			// Remove returns false for views that were never recorded or were already removed, and
			// that case throws. A removed dynamic view is then disposed by its own Uninit.
			if ( !_innerViews.Remove( view ) )
			{
				throw new ExceptionGUIManager( "View owner: " + GetType().Name + ". View removed: " + view.GetType().Name + " out in innerView list");
			}
			view.Uninit();
		}
		
		protected void RemoveInnerUnmanagedView( MonoBehaviour view )
		{
			// Looks up the IGuiView on the same GameObject, such as the EmptyView wrapper made by
			// CreateInnerUnmanagedView, and removes that view.
			var guiView = view.GetComponent<IGuiView>();
			RemoveInnerView( guiView );
		}
		


		#endregion //Remove views

		protected virtual void CustomInit() { }
		protected virtual void CustomUninit() { }
		/// <summary>
		/// Returns null when no parameters were given or when they are not a TInitialParams.
		/// </summary>
		protected TInitialParams GetInitialParams<TInitialParams>() where TInitialParams : GUIViewInitialParams { return _initParams as TInitialParams; }
	}
}
