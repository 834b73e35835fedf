/*
 * Client-side hook for a character stopping an ability.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityStopOnClientCallback
    {
        void StopUse(Contexts contexts, ClientEntity character, ClientEntity ability);
    }
}
