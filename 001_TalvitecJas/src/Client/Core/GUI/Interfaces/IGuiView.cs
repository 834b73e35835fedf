/*
 * Contract for a GUI view inside a tree: each view exposes its widget, GameObject, parent and
 * inner views, is set up by Init with a model, layer, factory and resource context, is toggled by
 * SetActive and is torn down by Uninit.
 */
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System;
using System.Collections.Generic;
using UnityEngine;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;

namespace Talvitec.Jas.Client.Core.GUI.Interfaces
{
    public interface IGuiView
    {
        GUIWidget WidgetComponent { get; }
        IGuiView Parent { get; }
        bool IsDynamicCreated { get; }
        IEnumerable<IGuiView> InnerViews { get; }

        GameObject GetGameObject { get; }

        void Init(IGuiView parent, ViewModelGuiBase model, UILayers layer, bool isDynamicCreated, GuiFactory guiFactory, GUIViewInitialParams viewInitialParams, string resourcesContext);
        void Uninit();
        void SetActive(bool active);
    }
}
