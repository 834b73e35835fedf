/*
 * Abstract MonoBehaviour base for ability UI descriptions. Subclasses create the processor that
 * drives an ability's UI from an id, the client and server entities and the sound service.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public abstract class BaseAbilityUIDescription : MonoBehaviour, IAbilityUIDescription
    {
        public abstract IAbilityUIProcessor CreateProcessor(
            uint                      id,
            ClientEntity              clientEntity,
            ServerEntity              serverEntity,
            ISoundService             soundService
        );
    }
}
