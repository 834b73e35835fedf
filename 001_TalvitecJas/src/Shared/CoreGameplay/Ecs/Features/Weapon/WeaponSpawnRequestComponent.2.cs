/*
 * Events component describing a requested weapon spawn: the character, the weapon blueprint, the
 * character slot index, the weapon level and perk levels keyed by int. RequestWeaponSpawn fills it
 * in.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Events]
    public class WeaponSpawnRequestComponent : IComponent
    {
        public CcgEntityId characterId;
        public BlueprintId weaponBlueprintId;
        public int characterSlot;
        public int weaponLevel;
        public IReadOnlyDictionary<int, int> weaponPerksLevels;
    }
}
