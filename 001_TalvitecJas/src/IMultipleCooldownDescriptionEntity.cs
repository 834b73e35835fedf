/// <summary>
/// Entity access to the description of a stacked cooldown: cooldown time, stack size, delay, and
/// whether it is sequential. These are float, int, float and bool replication field wrappers.
/// Cooldown time and delay share one type, so the compiler does not catch them swapped. Stack size
/// is a signed int, unlike the uint counts elsewhere.
/// </summary>
public interface IMultipleCooldownDescriptionEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent multipleCooldownDescription { get; }
    bool hasMultipleCooldownDescription { get; }

    void AddMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential);
    void ReplaceMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential);
    void RemoveMultipleCooldownDescription();
}
