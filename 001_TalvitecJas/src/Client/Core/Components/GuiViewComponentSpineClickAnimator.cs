/*
 * Hooks the click model's event into the inherited Spine event handler while the view is
 * initialised, and removes it on uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Spine;
using Talvitec.Jas.Client.Core.EventsSystem;
using Spine.Unity;

namespace Talvitec.Jas.Client.Core.Components
{
	public sealed class GuiViewComponentSpineClickAnimator : BaseGuiViewComponentSpineEventAnimator<ModelComponentClicked>
	{
		protected override void CustomInit()
		{
			base.CustomInit();
			Model.OnEvent.AddSubscription(HandleEvent);
		}

		protected override void CustomUninit()
		{
			base.CustomUninit();
			Model.OnEvent.RemoveSubscription(HandleEvent);
		}
	}
}
