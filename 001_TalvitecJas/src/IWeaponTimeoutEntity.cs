/*
 * Gives an entity a weapon timeout component that holds a float value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IWeaponTimeoutEntity
{
    WeaponTimeoutComponent weaponTimeout { get; }
    bool hasWeaponTimeout { get; }

    void AddWeaponTimeout(float newValue);
    void ReplaceWeaponTimeout(float newValue);
    void RemoveWeaponTimeout();
}
