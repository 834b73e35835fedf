/*
 * Startup step that registers the core tutorial controller once the tutorial state storage can be
 * resolved.
 */
using System.Collections;
using Talvitec.Jas.Client.MetaTutorial;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeTutorials : InitializeAsyncApplicationStateBase
    {
        public InitializeTutorials(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }
        
        protected override IEnumerator InitializationProcess()
        {
            // The result is discarded; Zenject throws here if no storage is bound, which stops the
            // step before the controller binding is added.
            Container.Di.Resolve<IMetaTutorialStateStorage>();
            Container.Di.BindInterfacesTo<CoreTutorialController>().AsSingle();

            yield break;
        }
    }
}
