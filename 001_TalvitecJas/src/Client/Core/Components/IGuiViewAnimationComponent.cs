/*
 * Animation part of a GUI view: Init receives an IProcessAggregator, which supplies delta time and
 * coroutine registration, and Uninit is its teardown.
 */
using Talvitec.Jas.Client.Core.Aggregators;

namespace Talvitec.Jas.Client.Core.Components
{
    public interface IGuiViewAnimationComponent
    {
        void Init(IProcessAggregator processAggregator);
        void Uninit();
    }
}
