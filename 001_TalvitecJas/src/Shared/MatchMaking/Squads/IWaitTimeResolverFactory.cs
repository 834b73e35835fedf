namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// Starts a new wait: the resolver it returns measures from the moment of the call.
    /// </summary>
    public interface IWaitTimeResolverFactory
    {
        IWaitTimeResolver CreateWaitTimeResolver();
    }
}
