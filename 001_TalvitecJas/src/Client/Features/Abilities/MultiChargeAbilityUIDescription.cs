/*
 * Ability UI description whose CreateProcessor builds a MultiChargeAbilityUIProcessor from the
 * client entity and sound service, giving the ability the multi-charge button view.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class MultiChargeAbilityUIDescription : BaseAbilityUIDescription
    {
        public override IAbilityUIProcessor CreateProcessor(uint id, ClientEntity clientEntity,
                                                            ServerEntity serverEntity, ISoundService soundService) =>
            new MultiChargeAbilityUIProcessor(clientEntity, soundService);
    }
}
