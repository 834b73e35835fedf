/*
 * Startup step that creates and initializes a SingularController and binds it as a DI instance.
 */
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Shared.Logging;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeSingularStep : InitializeApplicationStateBase
    {
        public InitializeSingularStep(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }
        
        protected override InitializationResolution Handle()
        {
            var controller = new SingularController();
            controller.Initialize();
            // Bound after Initialize, so anything resolving its interfaces receives the already
            // initialized instance.
            Di.BindInterfacesTo<SingularController>().FromInstance(controller);
            return InitializationResolution.GoToNextState;
        }
    }
}
