/*
 * Registers the locked-content managers. A singleton tutorial manager with prefs-backed state
 * storage and a leagues manager are combined into one LockedContentManager, bound as
 * ILockedContentManager.
 */
using System.Collections;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeContentLocker : InitializeAsyncApplicationStateBase
    {
        public InitializeContentLocker(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            Di.Bind<IMetaTutorialStateStorage>()
                .To<MetaTutorialStateInPrefsStorage>()
                .AsSingle();
            
            Di.Bind<ITutorialLockedContentManager>()
                .To<TutorialLockedContentManager>()
                .AsSingle();

            var tutorialLockedContentManager = Di.Resolve<ITutorialLockedContentManager>();
            // Resolving IPlayerManagerHighLevel needs that binding to exist already.
            // InitializeMetaClientState creates it, so this state has to run after that one.
            var leaguesLockedContentManager = new LeaguesLockedContentManager(Di.Resolve<IPlayerManagerHighLevel>());
            var lockedContentManager = new LockedContentManager(new ILockedContentManager[]
            {
                tutorialLockedContentManager,
                leaguesLockedContentManager,
            });

            Di.Bind<ILockedContentManager>()
                .FromInstance(lockedContentManager)
                .AsSingle();

            // The iterator finishes on its first step, so the base wrapper advances as soon as the
            // aggregator runs it.
            yield break;
        }
    }
}
