public sealed partial class ServerContext {
    /// <summary>
    /// Singleton lookup by group: null if no SystemTime entity exists, and an exception if several
    /// do.
    /// </summary>
    public ServerEntity systemTimeEntity { get { return GetGroup(ServerMatcher.SystemTime).GetSingleEntity(); } }
    /// <summary>
    /// Needs hasSystemTime first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent systemTime { get { return systemTimeEntity.systemTime; } }
    public bool hasSystemTime { get { return systemTimeEntity != null; } }

    /// <summary>
    /// First-time creation of the entity with frame, total and delta; throws when one already
    /// exists.
    /// </summary>
    public ServerEntity SetSystemTime(uint newFrame, float newTotal, float newDelta) {
        if (hasSystemTime) {
            throw new Entitas.EntitasException("Could not set SystemTime!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent!",
                "You should check if the context already has a systemTimeEntity before setting it or use context.ReplaceSystemTime().");
        }
        var entity = CreateEntity();
        entity.AddSystemTime(newFrame, newTotal, newDelta);
        return entity;
    }

    /// <summary>
    /// Creates on first call, then replaces frame, total and delta on the same entity.
    /// </summary>
    public void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta) {
        var entity = systemTimeEntity;
        if (entity == null) {
            entity = SetSystemTime(newFrame, newTotal, newDelta);
        } else {
            entity.ReplaceSystemTime(newFrame, newTotal, newDelta);
        }
    }

    /// <summary>
    /// Destroys the entity, so hasSystemTime must be true; a later Replace creates a new one.
    /// </summary>
    public void RemoveSystemTime() {
        systemTimeEntity.Destroy();
    }
}
