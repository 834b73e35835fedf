/*
 * GUI view component identified by ID: Init binds it to a ModelComponentBase and an
 * IProcessAggregator, and Uninit is the paired teardown.
 */
using Talvitec.Jas.Client.Core.Aggregators;

namespace Talvitec.Jas.Client.Core.Components
{
    public interface IGuiViewComponent
    {
        string ID { get; }
        void Init(ModelComponentBase model, IProcessAggregator processAggregator);
        void Uninit();
    }
}
