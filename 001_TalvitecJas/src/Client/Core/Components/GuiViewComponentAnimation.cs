/*
 * View component for animation models. It adds nothing to its generic base.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentAnimation : GuiViewComponentBase<ModelComponentAnimation>
    {
    }
}
