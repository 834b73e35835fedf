/*
 * Creates an ability's UI processor from an id, the client and server entities, and the sound
 * service.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityUIDescription
    {
        IAbilityUIProcessor CreateProcessor(uint id, ClientEntity clientEntity, ServerEntity serverEntity, ISoundService soundService);
    }
}
