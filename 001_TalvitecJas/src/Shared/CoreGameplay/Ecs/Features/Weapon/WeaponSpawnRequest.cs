/*
 * Extension on Contexts that queues a weapon spawn. It creates a new events-context entity
 * carrying WeaponSpawnRequestComponent with the character id, blueprint, level and perk levels.
 * The character slot is stored as its Index int.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class WeaponSpawnRequest
    {
        public static void RequestWeaponSpawn(this Contexts contexts,
            CcgEntityId characterId,
            SlotNumber characterSlot,
            BlueprintId weaponBlueprintId,
            int weaponLevel,
            IReadOnlyDictionary<int, int> weaponPerksLevels)
        {
            contexts.events.CreateEntity().AddWeaponSpawnRequest(
                characterId,
                weaponBlueprintId,
                characterSlot.Index,
                weaponLevel,
                weaponPerksLevels
            );
        }
    }
}
