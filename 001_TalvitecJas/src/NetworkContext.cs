/*
 * Builds the Network context with two component slots, the Network names and types, SafeAERC
 * reference counting and a factory that creates NetworkEntity objects. It keeps no single-entity
 * components.
 */
using Entitas;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;

public sealed class NetworkContext : Context<NetworkEntity>
{
    public NetworkContext()
        : base(NetworkComponentsLookup.TotalComponents, 0,
            new ContextInfo("Network", NetworkComponentsLookup.componentNames, NetworkComponentsLookup.componentTypes),
            entity => new SafeAERC(entity),
            () => new NetworkEntity())
    {
    }
}
