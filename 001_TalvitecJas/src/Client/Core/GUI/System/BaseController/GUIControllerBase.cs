/*
 * Base for GUI controllers that own a typed view model and a tree of child controllers. Init
 * checks and stores the model, parent, factory and initial parameters, has the factory inject
 * dependencies, then runs BeforeCustomInit, CustomInit and OnInit in that order. The
 * CreateInnerController overloads build children through the factory and record them, so Uninit
 * tears them down after the subclass's CustomUninit and then clears this controller's references.
 * Close only raises OnClose and does not uninitialize anything itself.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.Exceptions;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;

namespace Talvitec.Jas.Client.Core.GUI.System.BaseController
{
	public abstract class GUIControllerBase<TGuiViewModel> : IGuiViewController where TGuiViewModel : ViewModelGuiBase, new()
	{
		public event EventHandler OnClose;
		
		protected IGuiViewController Parent { get; private set; }
		protected IDependencyInjector ControllersFactory => _guiFactory;

		public ViewModelGuiBase ViewModel { get; private set; }
		/// <summary>
		/// Null whenever ViewModel is null, for example after Uninit.
		/// </summary>
		public TGuiViewModel ViewModelTyped => ViewModel as TGuiViewModel;
		
		/// <summary>
		/// Controllers created through this instance; each one is uninitialized together with this
		/// controller.
		/// </summary>
		protected List<IGuiViewController> _innerControllers;
		protected Action OnInit;
		protected Action OnUninit;
		
		private readonly EventArgs _args;
		private GuiFactory _guiFactory;
		private GUIControllerInitialParams _initParams;

		protected GUIControllerBase()
		{
			_args            = new EventArgs();
			_innerControllers = new List<IGuiViewController>();
		}

		public void Init( IGuiViewController parent, ViewModelGuiBase model, GuiFactory guiFactory, GUIControllerInitialParams controllerInitParams )
		{
			if ( model == null )
			{
				throw new ExceptionGUIManager( $"Controller type: {GetType().Name}, initialize ViewModel is NULL" );
			}
			// A model of another type makes this cast throw InvalidCastException before any other
			// field is set.
			ViewModel = (TGuiViewModel)model;
			
			Parent       = parent;
			_initParams   = controllerInitParams;
			_guiFactory = guiFactory;

			// Because injection comes first, injected members are already set when
			// BeforeCustomInit and CustomInit run.
			_guiFactory.Inject( this );
			
			BeforeCustomInit();
			CustomInit();
			
			OnInit?.Invoke();
		}

		public void Close() { OnClose?.Invoke( this, _args ); }

		public void Uninit()
		{
			CustomUninit();
			// Children are uninitialized after this controller's own CustomUninit, while Parent
			// and ViewModel are still set. OnUninit runs later, when both are already null.
			foreach ( var controller in _innerControllers ) { controller.Uninit(); }
			
			_innerControllers.Clear();
			_initParams = null;
			Parent = null;
			ViewModel = null;
			
			OnUninit?.Invoke();
		}

		protected virtual void BeforeCustomInit(){}
		
		#region Create Controller

		protected GuiControllersComponentContainer CreateDefaultInnerController( ModelsComponentContainer model ) { return CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>( model ); }
		
		/// <summary>
		/// Every typed overload ends in the five-argument one below: a missing model becomes a new
		/// TModel, and missing parameters become null.
		/// </summary>
		protected TController CreateInnerController<TController, TModel>() where TController : GUIControllerBase<TModel>, new() where TModel : ViewModelGuiBase, new() { return CreateInnerController<TController, TModel>( new TModel() ); }

		protected TController CreateInnerController<TController, TModel>( GUIControllerInitialParams controllerInitParams ) where TController : GUIControllerBase<TModel>, new() where TModel : ViewModelGuiBase, new() { return CreateInnerController<TController, TModel>( new TModel(), controllerInitParams ); }

		protected TController CreateInnerController<TController, TModel>( TModel model ) where TController : GUIControllerBase<TModel>, new() where TModel : ViewModelGuiBase, new()
		{
			return CreateInnerController<TController, TModel>( model, null );
		}
		
		protected TController CreateInnerController<TController, TModel>( TModel model, GUIControllerInitialParams controllerInitParams ) where TController : GUIControllerBase<TModel>, new() where TModel : ViewModelGuiBase, new()
		{
			var controller = _guiFactory.CreateController<TController, TModel>( this, model, controllerInitParams );
			_innerControllers.Add( controller );
			return controller;
		}
		
		protected IGuiViewController CreateInnerController(Type controllerType, Type modelType, GUIControllerInitialParams controllerInitParams)
		{
			var controller = _guiFactory.CreateController( this, controllerType, modelType, controllerInitParams );
			_innerControllers.Add( controller );
			return controller;
		}
		#endregion //Create view

		protected void RemoveInnerController( IGuiViewController controller )
		{
			if ( controller == null ) { throw new ExceptionGUIManager( $"Removed controller can not be null. Owner controllerType: {GetType().Name}" ); }
			// Remove returns false for a controller that was never created here or was already
			// removed, and that case throws instead of being ignored.
			if ( !_innerControllers.Remove( controller ) )
			{
				throw new ExceptionGUIManager( $"Controller owner: {GetType().Name}. Controller removed: {controller.GetType().Name} out in innerControllers list" );
			}
			controller.Uninit();
		}

		protected virtual void CustomUninit() { }
		protected virtual void CustomInit() { }
		/// <summary>
		/// Returns null both when no parameters were passed and when they are not a TInitialParams.
		/// </summary>
		protected TInitialParams GetInitialParams<TInitialParams>() where TInitialParams : GUIControllerInitialParams { return _initParams as TInitialParams; }
	}
}
