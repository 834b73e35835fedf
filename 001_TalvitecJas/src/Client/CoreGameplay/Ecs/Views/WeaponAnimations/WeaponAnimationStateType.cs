/*
 * The three weapon animation states: idle, shooting and reloading.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.WeaponAnimations
{
    public enum WeaponAnimationStateType
    {
        Idle,
        Shooting,
        Reloading
    }
}
