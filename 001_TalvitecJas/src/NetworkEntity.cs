/*
 * Adds typed accessors for the two Network components to NetworkEntity. Each component gets a
 * getter that casts the stored slot, a has-check, Add, Replace and Remove, all indexed through
 * NetworkComponentsLookup.
 */
using Entitas;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;

public sealed class NetworkEntity : Entity
{
    public NetworkMessageComponent networkMessage => (NetworkMessageComponent)GetComponent(NetworkComponentsLookup.NetworkMessage);
    public bool hasNetworkMessage => HasComponent(NetworkComponentsLookup.NetworkMessage);

    public void AddNetworkMessage(INetworkMessage newMessage)
    {
        var index = NetworkComponentsLookup.NetworkMessage;
        // CreateComponent can hand back a pooled instance for this index that still holds old
        // field values, so every field is assigned before the component is attached.
        var component = (NetworkMessageComponent)CreateComponent(index, typeof(NetworkMessageComponent));
        component.Message = newMessage;
        // AddComponent throws if the entity already has this component; use Replace in that case.
        AddComponent(index, component);
    }

    public void ReplaceNetworkMessage(INetworkMessage newMessage)
    {
        var index = NetworkComponentsLookup.NetworkMessage;
        var component = (NetworkMessageComponent)CreateComponent(index, typeof(NetworkMessageComponent));
        component.Message = newMessage;
        // ReplaceComponent also adds the component when the entity lacks it, so this works with or
        // without a prior Add.
        ReplaceComponent(index, component);
    }

    public void RemoveNetworkMessage()
    {
        RemoveComponent(NetworkComponentsLookup.NetworkMessage);
    }

    public SrvNetworkMessageComponent srvNetworkMessage => (SrvNetworkMessageComponent)GetComponent(NetworkComponentsLookup.SrvNetworkMessage);
    public bool hasSrvNetworkMessage => HasComponent(NetworkComponentsLookup.SrvNetworkMessage);

    /// <summary>
    /// Same pattern as above: both PlayerId and Peer are set on the new instance before it is
    /// attached.
    /// </summary>
    public void AddSrvNetworkMessage(PlayerId newPlayerId, INetworkPeer newPeer)
    {
        var index = NetworkComponentsLookup.SrvNetworkMessage;
        var component = (SrvNetworkMessageComponent)CreateComponent(index, typeof(SrvNetworkMessageComponent));
        component.PlayerId = newPlayerId;
        component.Peer = newPeer;
        AddComponent(index, component);
    }

    public void ReplaceSrvNetworkMessage(PlayerId newPlayerId, INetworkPeer newPeer)
    {
        var index = NetworkComponentsLookup.SrvNetworkMessage;
        var component = (SrvNetworkMessageComponent)CreateComponent(index, typeof(SrvNetworkMessageComponent));
        component.PlayerId = newPlayerId;
        component.Peer = newPeer;
        ReplaceComponent(index, component);
    }

    public void RemoveSrvNetworkMessage()
    {
        RemoveComponent(NetworkComponentsLookup.SrvNetworkMessage);
    }
}
