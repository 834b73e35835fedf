/*
 * Weapon animation state machine that switches to a given BaseWeaponAnimationState.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public interface IWeaponAnimationStateMachine
    {
        void SetState(BaseWeaponAnimationState weaponAnimationState);
    }
}
