/*
 * Holds the view state of one ribbon cell: unlocked, selected and available flags plus an icon.
 * CustomInit registers these components in the cell's model container under fixed keys. Each
 * setter writes straight into one of them.
 */
using Talvitec.Jas.Client.Core.Components;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerRibbonCell : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        private ModelComponentBool _unlocked;
        private ModelComponentBool _selected;
        private ModelComponentBool _available;
        private ModelComponentImage _icon;

        /// <summary>
        /// The setters work only after CustomInit has filled the fields.
        /// </summary>
        public void SetUnlocked(bool value)
        {
            _unlocked.Value.Value = value;
        }

        public void SetSelected(bool value)
        {
            _selected.Value.Value = value;
        }

        public void SetAvailable(bool value)
        {
            _available.Value.Value = value;
        }

        public void SetIcon(Sprite icon)
        {
            _icon.Img.Value = icon;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            
            var container = Model.ComponentContainer.Value;
            
            _unlocked = container.RegistryComponent("unlocked", new ModelComponentBool());
            _selected = container.RegistryComponent("selected", new ModelComponentBool());
            _available = container.RegistryComponent("available", new ModelComponentBool());
            _icon = container.RegistryComponent("icon", new ModelComponentImage());
        }
    }
}
