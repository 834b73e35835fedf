/*
 * Controller side of a dialog: Init links it to a parent controller, its ViewModelGuiBase, the
 * GuiFactory and init params, Close and the OnClose event cover closing, and Uninit is its
 * teardown.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.Interfaces
{
    public interface IGuiViewController
    {
        ViewModelGuiBase ViewModel { get; }
        void Init(IGuiViewController parent, ViewModelGuiBase model, GuiFactory guiFactory, GUIControllerInitialParams controllerInitParams);
        void Uninit();
        event EventHandler OnClose;
        void Close();
    }
}
