/*
 * Client-side hook for a character using an ability.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityUseOnClientCallback
    {
        void Use(Contexts contexts, ClientEntity character, ClientEntity ability);
    }
}
