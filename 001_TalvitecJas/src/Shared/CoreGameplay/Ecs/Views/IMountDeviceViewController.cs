using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// The part of a character's view that carries and turns a weapon toward the aim.
    /// </summary>
    public interface IMountDeviceViewController
    {
        void SetAimSettings(IAimSettings aimSettings);

        void LockRotation(bool lockWeaponRotation);

        void SetWeaponEntity(ClientEntity weaponEntity);
    }
}
