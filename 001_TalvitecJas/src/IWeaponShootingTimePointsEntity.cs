/*
 * Gives an entity a weapon shooting time points component that holds a single float value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IWeaponShootingTimePointsEntity
{
    WeaponShootingTimePointsComponent weaponShootingTimePoints { get; }
    bool hasWeaponShootingTimePoints { get; }

    void AddWeaponShootingTimePoints(float newValue);
    void ReplaceWeaponShootingTimePoints(float newValue);
    void RemoveWeaponShootingTimePoints();
}
