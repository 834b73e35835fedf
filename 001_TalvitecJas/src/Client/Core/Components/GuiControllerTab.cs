/*
 * Controller for a single tab. CustomInit creates an inner component container, registers
 * selection, click and highlight components, and fetches the text, color and bool models under
 * fixed keys from the container's view model. The setters write both the tab's own view-model
 * property and the matching component value, which keeps the two in step. Clicks from the
 * "tabClicked" component are re-dispatched through OnClick, carrying this tab's model. Every
 * setter except SetColor(Color)'s caller chain reads fields that are assigned only in CustomInit,
 * so the setters must not be called before init.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllerTab<TModel> : GuiControllerShooterBase<TModel>, ITabController where TModel : GUIModelTab, new()
    {
        private GuiControllerComponentBool _componentSelected;
        private GuiControllerComponentClicked _componentClicked;
        private GuiControllerComponentBool _isHighlighted;
        private ModelComponentText _name;
        private ModelComponentColor _color;
        private ModelComponentColor _defaultColor;
        private ModelComponentBool _isActive;
        private ModelComponentText _id;

        public GuiControllersComponentContainer ComponentContainer { get; private set; }

        public GUIModelTab TabModel => ViewModel;

        /// <summary>
        /// One args instance is reused for every click, and its Model is overwritten just before
        /// each dispatch. A listener that stores it will later see another value.
        /// </summary>
        private readonly TabEventArgs _args = new TabEventArgs(null);
        public GameEvent<TabEventArgs> OnClick { get; } = new GameEvent<TabEventArgs>();
        private void HandleTabClick(object sender, GameEventArgs args)
        {
            _args.Model = TabModel;
            OnClick.Dispatch(this, _args);
        }
        
        public void SetID(string id)
        {
            ViewModel.ID.Value = id;
            _id.Text.Value = id;
        }
        
        public void ChangeSelected(bool selected)
        {
            ViewModel.IsSelected.Value = selected;
            _componentSelected.Value = selected;
        }
        
        public void SetHighlighted(bool isHighlighted)
        {
            ViewModel.IsHighlighted.Value = isHighlighted;
            _isHighlighted.Value = isHighlighted;
        }
        
        public void SetName(string name)
        {
            _name.Text.Value = name;
        }

        public void SetColor(Maybe<Color> color)
        {
            // When no color is given, this falls back to the current value of the container's
            // "defaultColor" model.
            SetColor(color.GetOrElse(_defaultColor.Value.Value));
        }
        public void SetColor(Color color)
        {
            _color.Value.Value = color;
        }

        public void SetIsActive(bool isActive)
        {
            _isActive.Value.Value = isActive;
        }

        public bool IsActive()
        {
            return _isActive.Value.Value;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            ComponentContainer = this.CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel.ComponentContainer);
            _componentSelected = ComponentContainer.Registry<GuiControllerComponentBool>("IDselected");
            _componentClicked = ComponentContainer.Registry<GuiControllerComponentClicked>("tabClicked");
            _isHighlighted = ComponentContainer.Registry<GuiControllerComponentBool>("isHighlighted");
            _name = ComponentContainer.ViewModel.Text("name");
            _color = ComponentContainer.ViewModel.Color("color");
            _defaultColor = ComponentContainer.ViewModel.Color("defaultColor");
            _id = ComponentContainer.ViewModel.Text("id");
            _isActive = ComponentContainer.ViewModel.Bool("isActive");
            // A tab starts active on every init.
            SetIsActive(true);

            SubscribeAggregator.ListenEvent(_componentClicked.OnClicked, HandleTabClick);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Uninit of the container also uninits every registered component and clears its
            // registry.
            ComponentContainer.Uninit();
            _componentSelected = null;
            // Only these two references are nulled. The other fields keep their old models until
            // the next CustomInit reassigns them.
            ComponentContainer = null;
        }
    }
}
