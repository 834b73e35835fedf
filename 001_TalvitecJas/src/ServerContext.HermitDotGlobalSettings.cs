public sealed partial class ServerContext {
    /// <summary>
    /// Returns the one entity matched by the HermitDotGlobalSettings group, or null when the group
    /// is empty; GetSingleEntity throws if two or more entities match, which the Set guard below
    /// prevents through this class.
    /// </summary>
    public ServerEntity hermitDotGlobalSettingsEntity { get { return GetGroup(ServerMatcher.HermitDotGlobalSettings).GetSingleEntity(); } }
    /// <summary>
    /// Reads the component straight from the entity, so it needs hasHermitDotGlobalSettings to be
    /// true first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings hermitDotGlobalSettings { get { return hermitDotGlobalSettingsEntity.hermitDotGlobalSettings; } }
    public bool hasHermitDotGlobalSettings { get { return hermitDotGlobalSettingsEntity != null; } }

    /// <summary>
    /// Adds a new settings entity with the six replicated values, including the list of instant
    /// damage coefficients, in the order AddHermitDotGlobalSettings takes them.
    /// </summary>
    public ServerEntity SetHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage) {
        // Uniqueness guard: calling Set a second time throws with a hint to use
        // ReplaceHermitDotGlobalSettings instead.
        if (hasHermitDotGlobalSettings) {
            throw new Entitas.EntitasException("Could not set HermitDotGlobalSettings!\n" + this + " already has an entity with Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings!",
                "You should check if the context already has a hermitDotGlobalSettingsEntity before setting it or use context.ReplaceHermitDotGlobalSettings().");
        }
        var entity = CreateEntity();
        entity.AddHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        return entity;
    }

    /// <summary>
    /// Takes the same six values as Set; on the first call it routes through
    /// SetHermitDotGlobalSettings, and later calls overwrite the component on the existing entity,
    /// so holders of that entity keep a valid reference.
    /// </summary>
    public void ReplaceHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage) {
        var entity = hermitDotGlobalSettingsEntity;
        if (entity == null) {
            entity = SetHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        } else {
            entity.ReplaceHermitDotGlobalSettings(newDamageAccumulationTimeoutSeconds, newInstantDamageDelaySeconds, newInstantDamageCoefficients, newDotDurationSeconds, newDotTickDurationSeconds, newDotPercentFromInstanceDamage);
        }
    }

    /// <summary>
    /// Removes the settings by destroying their entity; there must be one, as the getter is used
    /// without a check.
    /// </summary>
    public void RemoveHermitDotGlobalSettings() {
        hermitDotGlobalSettingsEntity.Destroy();
    }
}
