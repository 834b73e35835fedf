/*
 * Ability UI description whose CreateProcessor builds a TimeLastingAbilityUIProcessor from the
 * client entity and sound service, giving the ability the time-lasting button view.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class TimeLastingAbilityUIDescription : BaseAbilityUIDescription
    {
        public override IAbilityUIProcessor CreateProcessor(uint id, ClientEntity clientEntity,
                                                            ServerEntity serverEntity, ISoundService soundService) =>
            new TimeLastingAbilityUIProcessor(clientEntity, soundService);
    }
}
