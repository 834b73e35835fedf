/// <summary>
/// Entity access to health regeneration state: a uint health amount and a float tick time, both in
/// replication field wrappers. Add or Replace sets the two together, and Remove clears them
/// together.
/// </summary>
public interface IHealthRegenerationEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent healthRegeneration { get; }
    bool hasHealthRegeneration { get; }

    void AddHealthRegeneration(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHealth, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTickTime);
    void ReplaceHealthRegeneration(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHealth, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTickTime);
    void RemoveHealthRegeneration();
}
