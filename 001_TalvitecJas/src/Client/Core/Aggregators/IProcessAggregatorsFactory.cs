/*
 * Factory contract whose only method, Create, yields an IProcessAggregator.
 */
namespace Talvitec.Jas.Client.Core.Aggregators
{
    public interface IProcessAggregatorsFactory
    {
        IProcessAggregator Create();
    }
}
