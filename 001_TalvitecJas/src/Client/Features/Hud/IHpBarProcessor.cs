/*
 * Its Execute step works on the HP bars widget passed in with each call.
 */
using Talvitec.Jas.Client.UI.Hud;

namespace Talvitec.Jas.Client.Features.Hud
{
    public interface IHpBarProcessor
    {
        void Execute(IGuiHpBarsWidget uiController);
    }
}
