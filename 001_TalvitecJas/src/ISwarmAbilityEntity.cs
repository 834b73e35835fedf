/*
 * Gives an entity swarm ability settings: an activation delay, a TargetingRadiusSqr value and a
 * targeting height, absolute and percent health restore with a restore delay, and a cooldown per
 * target. Each value uses a field type from the replication namespace, and the absolute health
 * restore is the only integer one.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

public interface ISwarmAbilityEntity
{
    SwarmAbilityComponent swarmAbility { get; }
    bool hasSwarmAbility { get; }

    void AddSwarmAbility(FloatField newActivationDelay, FloatField newTargetingRadiusSqr, FloatField newTargetingHeight, IntField newRestoreHealthAbsolute, FloatField newRestoreHealthPercent, FloatField newRestoreHealthDelay, FloatField newCooldownPerTarget);
    void ReplaceSwarmAbility(FloatField newActivationDelay, FloatField newTargetingRadiusSqr, FloatField newTargetingHeight, IntField newRestoreHealthAbsolute, FloatField newRestoreHealthPercent, FloatField newRestoreHealthDelay, FloatField newCooldownPerTarget);
    void RemoveSwarmAbility();
}
