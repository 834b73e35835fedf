/// <summary>
/// Entity access to the global HermitDot settings, six values that are set and cleared together.
/// Five are float wrappers: the damage accumulation timeout, the instant damage delay, the dot
/// duration and the dot tick duration, all in seconds by their names, and the dot percent from
/// instance damage. The sixth, the instant damage coefficients, is a ListOfFloat. Add and Replace
/// pass it third, between the delay and the dot duration.
/// </summary>
public interface IHermitDotGlobalSettingsEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings hermitDotGlobalSettings { get; }
    bool hasHermitDotGlobalSettings { get; }

    void AddHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage);
    void ReplaceHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage);
    void RemoveHermitDotGlobalSettings();
}
