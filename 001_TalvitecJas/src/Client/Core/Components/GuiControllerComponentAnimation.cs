/*
 * Controller component bound to the animation model. It adds nothing to its generic base.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllerComponentAnimation : GuiControllerComponentBase<ModelComponentAnimation>
    {
    }
}
