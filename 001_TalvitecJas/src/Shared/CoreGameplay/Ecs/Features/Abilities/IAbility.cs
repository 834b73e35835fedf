/*
 * An ability checks whether its owner can use it and activates for that owner within the ECS
 * contexts.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbility
    {
        bool IsCanBeUsed(Contexts contexts, ClientEntity owner);
        void Activate(Contexts contexts, ClientEntity owner);
    }
}
