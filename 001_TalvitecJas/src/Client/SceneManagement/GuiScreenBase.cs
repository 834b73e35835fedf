/*
 * Base class for GUI screens that are shooter controllers over a models container and store a
 * resource context string set through the interface.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.SceneManagement
{
	public abstract class GuiScreenBase : GuiControllerShooterBase<ModelsComponentContainer>,
	                                      IGuiViewControllerWithResourceContext
	{
		protected string resourceContext;

		void IGuiViewControllerWithResourceContext.SetResourceContext(string aResourceContext)
		{
			resourceContext = aResourceContext;
		}

		protected GuiControllersComponentContainer CreateInnerContainer()
		{
			// Creates a child controllers container bound to this screen's ViewModel.
			return CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
		}
	}
}
