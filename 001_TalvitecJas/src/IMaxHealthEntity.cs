/// <summary>
/// Entity access to the maximum health, a uint, so it cannot be negative.
/// </summary>
public interface IMaxHealthEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent maxHealth { get; }
    bool hasMaxHealth { get; }

    void AddMaxHealth(uint newValue);
    void ReplaceMaxHealth(uint newValue);
    void RemoveMaxHealth();
}
