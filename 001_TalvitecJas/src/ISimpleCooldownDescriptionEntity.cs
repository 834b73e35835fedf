/*
 * Gives an entity a simple cooldown description whose cooldown time is wrapped in a float field
 * type from the replication namespace.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISimpleCooldownDescriptionEntity
{
    SimpleCooldownDescriptionComponent simpleCooldownDescription { get; }
    bool hasSimpleCooldownDescription { get; }

    void AddSimpleCooldownDescription(FloatField newCooldownTime);
    void ReplaceSimpleCooldownDescription(FloatField newCooldownTime);
    void RemoveSimpleCooldownDescription();
}
