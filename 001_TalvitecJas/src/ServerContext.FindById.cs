public sealed partial class ServerContext : Entitas.Context<ServerEntity>, Talvitec.Jas.Shared.CoreGameplay.Ecs.IUniversalContext<ServerEntity> {
    /// <summary>
    /// Resolves an actor id through the generated Actor entity index lookup in ContextsExtensions.
    /// </summary>
    public ServerEntity FindActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId actorId) {
        return ContextsExtensions.GetEntityWithActor(this, actorId);
    }

    /// <summary>
    /// Same pattern for entity ids, via the EntityIdentity index.
    /// </summary>
    public ServerEntity FindEntity(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId entityId) {
        return ContextsExtensions.GetEntityWithEntityIdentity(this, entityId);
    }
}
