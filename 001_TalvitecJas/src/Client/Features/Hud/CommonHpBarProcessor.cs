/*
 * Base for hp bar processors. Execute exposes the widget as Controller only for the duration of
 * the call and asks the subclass to show its bar. It calls CloseHpBar when TryShowHpBar returns
 * false.
 */
using Talvitec.Jas.Client.UI.Hud;

namespace Talvitec.Jas.Client.Features.Hud
{
    public abstract class CommonHpBarProcessor : IHpBarProcessor
    {
        protected readonly Contexts Contexts;

        protected CommonHpBarProcessor(Contexts contexts)
        {
            Contexts = contexts;
        }

        protected IGuiHpBarsWidget Controller { get; private set; }

        public void Execute(IGuiHpBarsWidget uiController)
        {
            Controller = uiController;

            if (!TryShowHpBar())
            {
                CloseHpBar();
            }

            Controller = null;
        }

        protected abstract bool TryShowHpBar();
        protected abstract void CloseHpBar();
    }
}
