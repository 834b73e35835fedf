/*
 * Builds the Meta context and gives context-level access to three components that are kept on at
 * most one entity each: contest zone settings, global HermitDot settings and the replication
 * manager. For each one, a getter finds the single matching entity through a group, and a
 * has-check tests that entity for null. Set creates a new entity carrying the component, Replace
 * updates the existing entity or falls back to Set, and Remove destroys the entity. Set throws
 * when an entity already holds the component, so callers who are unsure use Replace.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public sealed class MetaContext : Context<MetaEntity>
{
    /// <summary>
    /// Passes the 50 component slots, a creation index starting at 0, the Meta names and types for
    /// debugging, SafeAERC as the reference counter and a factory that makes fresh MetaEntity
    /// objects.
    /// </summary>
    public MetaContext()
        : base(MetaComponentsLookup.TotalComponents, 0,
            new ContextInfo("Meta", MetaComponentsLookup.componentNames, MetaComponentsLookup.componentTypes),
            entity => new SafeAERC(entity),
            () => new MetaEntity())
    {
    }

    /// <summary>
    /// GetSingleEntity yields null when no entity has the component and throws when more than one
    /// does, so the one-entity rule is checked on every read.
    /// </summary>
    public MetaEntity contestZoneSettingsEntity => GetGroup(MetaMatcher.ContestZoneSettings).GetSingleEntity();
    /// <summary>
    /// Reading this when no such entity exists dereferences null, so test hasContestZoneSettings
    /// first.
    /// </summary>
    public ContestZoneSettingsComponent contestZoneSettings => contestZoneSettingsEntity.contestZoneSettings;
    public bool hasContestZoneSettings => contestZoneSettingsEntity != null;

    /// <summary>
    /// Creates a new entity for the component, so it is only valid while no such entity exists.
    /// </summary>
    public MetaEntity SetContestZoneSettings(ContestZoneSettings newData)
    {
        if (hasContestZoneSettings)
        {
            throw new EntitasException(
                "Could not set ContestZoneSettings!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent!",
                "You should check if the context already has a contestZoneSettingsEntity before setting it or use context.ReplaceContestZoneSettings()."
            );
        }
        var entity = CreateEntity();
        entity.AddContestZoneSettings(newData);
        return entity;
    }

    /// <summary>
    /// Updates in place when the entity exists; otherwise it delegates to Set, which creates the
    /// entity, so this path never throws the duplicate error.
    /// </summary>
    public void ReplaceContestZoneSettings(ContestZoneSettings newData)
    {
        var entity = contestZoneSettingsEntity;
        if (entity == null)
        {
            entity = SetContestZoneSettings(newData);
        }
        else
        {
            entity.ReplaceContestZoneSettings(newData);
        }
    }

    /// <summary>
    /// Destroys the whole entity rather than removing one component, which drops anything else
    /// stored on it. The entity must exist, because the getter returns null when it is missing.
    /// </summary>
    public void RemoveContestZoneSettings()
    {
        contestZoneSettingsEntity.Destroy();
    }

    /// <summary>
    /// Follows the same single-entity pattern as contest zone settings, but carries six values:
    /// five FloatField and one ListOfFloat.
    /// </summary>
    public MetaEntity hermitDotGlobalSettingsEntity => GetGroup(MetaMatcher.HermitDotGlobalSettings).GetSingleEntity();
    public HermitDotGlobalSettings hermitDotGlobalSettings => hermitDotGlobalSettingsEntity.hermitDotGlobalSettings;
    public bool hasHermitDotGlobalSettings => hermitDotGlobalSettingsEntity != null;

    /// <summary>
    /// Five of the six parameters are FloatField, so swapping two of them still compiles. Keep the
    /// argument order identical in Set, Replace and the entity call.
    /// </summary>
    public MetaEntity SetHermitDotGlobalSettings(FloatField newDamageAccumulationTimeoutSeconds, FloatField newInstantDamageDelaySeconds, ListOfFloat newInstantDamageCoefficients, FloatField newDotDurationSeconds, FloatField newDotTickDurationSeconds, FloatField newDotPercentFromInstanceDamage)
    {
        if (hasHermitDotGlobalSettings)
        {
            throw new EntitasException(
                "Could not set HermitDotGlobalSettings!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings!",
                "You should check if the context already has a hermitDotGlobalSettingsEntity before setting it or use context.ReplaceHermitDotGlobalSettings()."
            );
        }
        var entity = CreateEntity();
        entity.AddHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        return entity;
    }

    public void ReplaceHermitDotGlobalSettings(FloatField newDamageAccumulationTimeoutSeconds, FloatField newInstantDamageDelaySeconds, ListOfFloat newInstantDamageCoefficients, FloatField newDotDurationSeconds, FloatField newDotTickDurationSeconds, FloatField newDotPercentFromInstanceDamage)
    {
        var entity = hermitDotGlobalSettingsEntity;
        if (entity == null)
        {
            entity = SetHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        }
        else
        {
            entity.ReplaceHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        }
    }

    public void RemoveHermitDotGlobalSettings()
    {
        hermitDotGlobalSettingsEntity.Destroy();
    }

    /// <summary>
    /// The replication manager holds a single uint, the last sync id, and follows the same lookup
    /// and null rules as above.
    /// </summary>
    public MetaEntity replicationManagerEntity => GetGroup(MetaMatcher.ReplicationManager).GetSingleEntity();
    public ReplicationManagerComponent replicationManager => replicationManagerEntity.replicationManager;
    public bool hasReplicationManager => replicationManagerEntity != null;

    public MetaEntity SetReplicationManager(uint newLastSyncId)
    {
        if (hasReplicationManager)
        {
            throw new EntitasException(
                "Could not set ReplicationManager!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent!",
                "You should check if the context already has a replicationManagerEntity before setting it or use context.ReplaceReplicationManager()."
            );
        }
        var entity = CreateEntity();
        entity.AddReplicationManager(newLastSyncId);
        return entity;
    }

    /// <summary>
    /// The value is stored as given, with no comparison to the current one.
    /// </summary>
    public void ReplaceReplicationManager(uint newLastSyncId)
    {
        var entity = replicationManagerEntity;
        if (entity == null)
        {
            entity = SetReplicationManager(newLastSyncId);
        }
        else
        {
            entity.ReplaceReplicationManager(newLastSyncId);
        }
    }

    /// <summary>
    /// Destroys the entity holding the manager, so hasReplicationManager becomes false and a later
    /// Replace creates a new entity.
    /// </summary>
    public void RemoveReplicationManager()
    {
        replicationManagerEntity.Destroy();
    }
}
