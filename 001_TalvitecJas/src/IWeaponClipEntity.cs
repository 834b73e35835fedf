/*
 * Gives an entity a weapon clip component that holds an unsigned count of rounds.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;

public interface IWeaponClipEntity
{
    WeaponClipComponent weaponClip { get; }
    bool hasWeaponClip { get; }

    void AddWeaponClip(uint newRounds);
    void ReplaceWeaponClip(uint newRounds);
    void RemoveWeaponClip();
}
