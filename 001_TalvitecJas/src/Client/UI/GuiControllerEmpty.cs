/*
 * GUI controller that adds nothing to its base, typed with ModelsComponentContainer.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI
{
    public class GuiControllerEmpty: GuiControllerShooterBase<ModelsComponentContainer>
    {
        
    }
}
