public sealed partial class ServerContext : Entitas.Context<ServerEntity> {
    /// <summary>
    /// Sizes entities for every Server component, starts creation indexes at 0, names the context
    /// "Server", and gives each entity SafeAERC reference counting.
    /// </summary>
    public ServerContext()
        : base(
            ServerComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "Server",
                ServerComponentsLookup.componentNames,
                ServerComponentsLookup.componentTypes
            ),
            entity => new Entitas.SafeAERC(entity),
            () => new ServerEntity()
        ) {
    }
}
