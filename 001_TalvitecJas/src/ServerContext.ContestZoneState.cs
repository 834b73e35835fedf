public sealed partial class ServerContext: Entitas.Context<ServerEntity>, Talvitec.Jas.Shared.CoreGameplay.Ecs.IUniversalContext<ServerEntity> {
    /// <summary>
    /// Finds the single entity carrying ContestZoneState through a context group; an empty group
    /// yields null, and more than one matching entity makes GetSingleEntity throw.
    /// </summary>
    public ServerEntity contestZoneStateEntity { get { return GetGroup(ServerMatcher.ContestZoneState).GetSingleEntity(); } }
    /// <summary>
    /// Dereferences the entity directly, so read hasContestZoneState first when the component may
    /// be absent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent contestZoneState { get { return contestZoneStateEntity.contestZoneState; } }
    public bool hasContestZoneState { get { return contestZoneStateEntity != null; } }

    /// <summary>
    /// Creates a fresh entity holding only this component; the five values are passed straight to
    /// AddContestZoneState in the same order.
    /// </summary>
    public ServerEntity SetContestZoneState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        // Keeps the component unique per context: a second Set throws rather than creating another
        // entity.
        if (hasContestZoneState) {
            throw new Entitas.EntitasException("Could not set ContestZoneState!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent!",
                "You should check if the context already has a contestZoneStateEntity before setting it or use context.ReplaceContestZoneState().");
        }
        var entity = CreateEntity();
        entity.AddContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        return entity;
    }

    /// <summary>
    /// Upserts: creates the entity through SetContestZoneState when none exists, otherwise replaces
    /// the component on the existing entity in place, keeping its identity.
    /// </summary>
    public void ReplaceContestZoneState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        var entity = contestZoneStateEntity;
        if (entity == null) {
            entity = SetContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        } else {
            entity.ReplaceContestZoneState(newEventCount, newStateSwitchTime, newTeamABlockedAreaCount, newTeamBBlockedAreaCount, newState);
        }
    }

    /// <summary>
    /// Destroys the whole holder entity rather than removing just the component, so anything else
    /// attached to it goes too; it requires hasContestZoneState to be true.
    /// </summary>
    public void RemoveContestZoneState() {
        contestZoneStateEntity.Destroy();
    }
}
