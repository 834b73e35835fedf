/*
 * Startup step that binds FeaturesManager as the single IFeaturesManager implementation, then
 * moves on.
 */
using Talvitec.Jas.Shared.App;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializerFeaturesManagerState : InitializeApplicationStateBase
    {
        public InitializerFeaturesManagerState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override InitializationResolution Handle()
        {
            // AsSingle shares one instance among all consumers, created by Zenject on first
            // resolve.
            Di.Bind<IFeaturesManager>().To<FeaturesManager>().AsSingle();
            return InitializationResolution.GoToNextState;
        }
    }
}
