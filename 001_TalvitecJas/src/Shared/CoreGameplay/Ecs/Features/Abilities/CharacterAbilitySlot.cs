/*
 * Read-only record pairing a slot number with its ability description, cooldown description and
 * mount point. CollectDefinedAbilities builds these from the Unity hierarchy, so MountPoint can be
 * null and CooldownDescription may be unset for slots read from AbilityUnitySlotNumber.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class CharacterAbilitySlot
    {
        public readonly uint                    AbilitySlotNumber;
        public readonly IAbilityDescription     AbilityDescription;
        public readonly ICooldownDescription    CooldownDescription;
        public readonly Transform               MountPoint;

        public CharacterAbilitySlot(
            uint                    abilitySlotNumber,
            IAbilityDescription     abilityDescription,
            ICooldownDescription    cooldownDescription,
            Transform               mountPoint
        )
        {
            AbilitySlotNumber = abilitySlotNumber;
            AbilityDescription = abilityDescription;
            CooldownDescription = cooldownDescription;
            MountPoint = mountPoint;
        }
    }
}
