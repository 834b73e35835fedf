/*
 * Creates the attention marker service through the DI container, binds it as
 * IAttentionMarkerService, activates it and advances synchronously.
 */
using Talvitec.Jas.Client.NewActions;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class InitializeAttentionMarkerServiceState : InitializeApplicationStateBase
    {
        public InitializeAttentionMarkerServiceState(ApplicationContainer container, IInitializeApplicationPipeline pipeline)
            : base(container, pipeline)
        {
        }

        protected override InitializationResolution Handle()
        {
            var attentionMarkerService = Container.Di.Instantiate<AttentionMarkerService>();

            // Binding the instantiated object means later resolves share this activated instance.
            Container.Di.Bind<IAttentionMarkerService>()
                .FromInstance(attentionMarkerService);

            attentionMarkerService.Activate();
            
            return InitializationResolution.GoToNextState;
        }
    }
}
