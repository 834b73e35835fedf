/*
 * Provides matchers for Network entities: one cached matcher per component, plus pass-throughs to
 * the generic AllOf and AnyOf builders.
 */
using Entitas;

public sealed class NetworkMatcher
{
    /// <summary>
    /// These stay null until the first property read creates the matcher, and later reads return
    /// that same instance.
    /// </summary>
    private static IMatcher<NetworkEntity> _matcherNetworkMessage;
    private static IMatcher<NetworkEntity> _matcherSrvNetworkMessage;

    public static IMatcher<NetworkEntity> NetworkMessage
    {
        get
        {
            if (_matcherNetworkMessage == null)
            {
                // Casting to the concrete Matcher is what exposes the componentNames field.
                var matcher = (Matcher<NetworkEntity>) Matcher<NetworkEntity>.AllOf(NetworkComponentsLookup.NetworkMessage);
                // Attaching the names lets the matcher print component names instead of bare
                // indices such as 0 or 1.
                matcher.componentNames = NetworkComponentsLookup.componentNames;
                _matcherNetworkMessage = matcher;
            }

            return _matcherNetworkMessage;
        }
    }

    public static IMatcher<NetworkEntity> SrvNetworkMessage
    {
        get
        {
            if (_matcherSrvNetworkMessage == null)
            {
                var matcher = (Matcher<NetworkEntity>) Matcher<NetworkEntity>.AllOf(NetworkComponentsLookup.SrvNetworkMessage);
                matcher.componentNames = NetworkComponentsLookup.componentNames;
                _matcherSrvNetworkMessage = matcher;
            }

            return _matcherSrvNetworkMessage;
        }
    }

    /// <summary>
    /// Combines indices from NetworkComponentsLookup. For example,
    /// AllOf(NetworkComponentsLookup.NetworkMessage, NetworkComponentsLookup.SrvNetworkMessage)
    /// matches only entities that hold both components.
    /// </summary>
    public static IAllOfMatcher<NetworkEntity> AllOf(params int[] indices)
    {
        return Matcher<NetworkEntity>.AllOf(indices);
    }

    public static IAllOfMatcher<NetworkEntity> AllOf(params IMatcher<NetworkEntity>[] matchers)
    {
        return Matcher<NetworkEntity>.AllOf(matchers);
    }

    /// <summary>
    /// AnyOf matches entities holding at least one of the given components.
    /// </summary>
    public static IAnyOfMatcher<NetworkEntity> AnyOf(params int[] indices)
    {
        return Matcher<NetworkEntity>.AnyOf(indices);
    }

    public static IAnyOfMatcher<NetworkEntity> AnyOf(params IMatcher<NetworkEntity>[] matchers)
    {
        return Matcher<NetworkEntity>.AnyOf(matchers);
    }
}
