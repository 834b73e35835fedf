/*
 * Application start state: it creates a MainContainer from the blackboard's application data,
 * initializes it, stores it on the blackboard and moves straight on to WorkingApplicationState.
 */
using Zenject;
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class StartApplicationState : BaseApplicationState
    {
        public StartApplicationState( ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            Blackboard.Main = new MainContainer(Blackboard.Application);
            Blackboard.Main.Initialize();
            
            ChangeState<WorkingApplicationState>();
        }
    }
}
