/*
 * Gives an entity a weapon multiple targets component that holds an integer count of targets.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IWeaponMultipleTargetsEntity
{
    WeaponMultipleTargetsComponent weaponMultipleTargets { get; }
    bool hasWeaponMultipleTargets { get; }

    void AddWeaponMultipleTargets(int newTargetsCount);
    void ReplaceWeaponMultipleTargets(int newTargetsCount);
    void RemoveWeaponMultipleTargets();
}
