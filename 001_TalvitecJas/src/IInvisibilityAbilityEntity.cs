/// <summary>
/// Entity access to invisibility ability settings: an activation delay, a first duration and a
/// second duration, each a float replication field wrapper. All three share one type, so the
/// compiler cannot catch swapped arguments, and calls must keep the order delay, first, second.
/// </summary>
public interface IInvisibilityAbilityEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent invisibilityAbility { get; }
    bool hasInvisibilityAbility { get; }

    void AddInvisibilityAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newFirstDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSecondDuration);
    void ReplaceInvisibilityAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newFirstDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSecondDuration);
    void RemoveInvisibilityAbility();
}
