/*
 * Base classes for application states. Each one keeps the ApplicationBlackboard it was constructed
 * with and passes the analytics client on to BaseStateWithAnalytics. The generic variant also
 * takes typed entry data through IStateDataReceiver and stores it in StateData.
 */
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.SceneManagement
{
    public abstract class BaseApplicationState : BaseStateWithAnalytics
    {
        protected readonly ApplicationBlackboard Blackboard;

        /// <summary>
        /// This is read through the blackboard on every access rather than cached, so it always
        /// reflects the current application's GuiManager.
        /// </summary>
        protected IGuiManager GuiManager => Blackboard.Application.GuiManager;
        
        protected BaseApplicationState(
            ApplicationBlackboard blackboard,
            IAnalyticsClient analyticsClient
        ) : base(analyticsClient)
        {
            Blackboard = blackboard;
        }
    }
    
    public abstract class BaseApplicationStateWithData<TData> :
        BaseApplicationState,
        IStateDataReceiver<TData>
    {
        protected TData StateData { get; set; }
        
        protected BaseApplicationStateWithData(
            ApplicationBlackboard blackboard,
            IAnalyticsClient analyticsClient
        ) : base(blackboard, analyticsClient)
        {
        }

        /// <summary>
        /// Implemented explicitly, so data can only be pushed in through the IStateDataReceiver
        /// interface; subclasses read it through StateData.
        /// </summary>
        void IStateDataReceiver<TData>.SetStateData(TData data)
        {
            StateData = data;
        }
    }
}
