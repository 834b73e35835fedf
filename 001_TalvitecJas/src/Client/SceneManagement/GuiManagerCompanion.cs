/*
 * Extension methods on the GUI manager that create a controller with a GuiComponentedView and a
 * ModelsComponentContainer model. They differ only in the show options and the resource context
 * the view loads from: battle screens use battleResourcesContext, lobby screens use
 * lobbyResourcesContext, and the others use commonUiResourceContext. All of them forward to the
 * manager's generic CreateDialog, so a new screen kind only needs another wrapper with its context
 * name.
 */
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;

namespace Talvitec.Jas.Client.SceneManagement
{
   public static class GuiManagerCompanion
   {
       public static TScreen CreateBattleScreen<TScreen>(this IGuiManager gui,
           ViewDescription screenDescription)
           where TScreen : GUIControllerBase<ModelsComponentContainer>, new()
       {
           return gui.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultDialogOption, "battleResourcesContext");
       }
       
       public static TScreen CreateLobbyScreen<TScreen>(this IGuiManager gui,
           ViewDescription screenDescription)
           where TScreen : GUIControllerBase<ModelsComponentContainer>, new()
       {
           return gui.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultDialogOption, "lobbyResourcesContext");
       }
       
       /// <summary>
       /// The only helper that uses the screen show option instead of the dialog option, while
       /// still loading from the common UI context.
       /// </summary>
       public static TScreen CreateScreen<TScreen>(this IGuiManager gui,
           ViewDescription screenDescription)
           where TScreen : GUIControllerBase<ModelsComponentContainer>, new()
       {
           return gui.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
       }

       public static TScreen CreateDialog<TScreen>(this IGuiManager gui,
           ViewDescription screenDescription)
           where TScreen : GUIControllerBase<ModelsComponentContainer>, new()
       {
           return gui.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");
       }

       /// <summary>
       /// Lets the caller pick the resource context and passes null through unchanged.
       /// </summary>
       public static TScreen Create<TScreen>(this IGuiManager gui,
           ViewDescription screenDescription, string? resourceContext)
           where TScreen : GUIControllerBase<ModelsComponentContainer>, new()
       {
           return gui.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultDialogOption, resourceContext);
       }

       /// <summary>
       /// The throbber uses the error show option and the common UI context, so it does not depend
       /// on the battle or lobby contexts being loaded.
       /// </summary>
       public static GuiControllerEmpty CreateThrobber(this IGuiManager manager)
       {
           return manager.CreateDialog<GuiControllerEmpty, GuiComponentedView, ModelsComponentContainer>(GuiMap.ThrobberDialog, ShowDialogOptions.ErrorOption, "commonUiResourceContext");
       }
   }
}
