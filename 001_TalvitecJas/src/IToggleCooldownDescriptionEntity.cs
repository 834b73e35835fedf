/*
 * Gives an entity a toggle cooldown description with separate cooldown times for enabling and for
 * disabling, each a float field from the replication namespace.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface IToggleCooldownDescriptionEntity
{
    ToggleCooldownDescriptionComponent toggleCooldownDescription { get; }
    bool hasToggleCooldownDescription { get; }

    void AddToggleCooldownDescription(FloatField newCooldownTimeOnEnable, FloatField newCooldownTimeOnDisable);
    void ReplaceToggleCooldownDescription(FloatField newCooldownTimeOnEnable, FloatField newCooldownTimeOnDisable);
    void RemoveToggleCooldownDescription();
}
