/*
 * Game-messages screen controller. CustomInit creates the message controller over the view model
 * and registers the "rootOffset" component. It then registers an endless coroutine that calls
 * GameMessages.Execute once per frame. SetRootOffsetState only works after init, because
 * _offsetModel is set there.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud.GameMessages;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerGameMessagesScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GuiControllerGameMessages GameMessages { get; private set; }
        
        private ModelComponentMessageScreenRootOffset _offsetModel;

        public void SetRootOffsetState(ModelComponentMessageScreenRootOffset.OffsetState state)
        {
            _offsetModel.State.Value = state;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            GameMessages = new GuiControllerGameMessages(ViewModel, ControllersFactory);
            _offsetModel = ViewModel.RegistryComponent<ModelComponentMessageScreenRootOffset>("rootOffset", new ModelComponentMessageScreenRootOffset());

            aib.RegisterIEnumerateProcessor(Process());
        }

        private IEnumerator Process()
        {
            // The loop has no exit condition of its own. It keeps running once a frame for as long
            // as aib keeps the processor registered.
            while (true)
            {
                GameMessages.Execute();
                yield return null;
            }
        }
    }
}
