/*
 * Gives an entity a weapon burst size component that holds a need-shoot count and a frame, both
 * unsigned.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

public interface IWeaponBurstSizeEntity
{
    WeaponBurstSizeComponent weaponBurstSize { get; }
    bool hasWeaponBurstSize { get; }

    void AddWeaponBurstSize(uint newNeedShoot, uint newFrame);
    void ReplaceWeaponBurstSize(uint newNeedShoot, uint newFrame);
    void RemoveWeaponBurstSize();
}
