/*
 * Hands out damage zone group ids, either fresh ones or ones that stay stable per string key.
 * Slot, character and team groups are each keyed by a formatted string, and keys are compared
 * ignoring case. A known key returns its stored id with isNewGroup false, and a new key takes the
 * next counter value. One counter serves keyed and unkeyed ids alike and starts at 1, so the
 * default id with value 0 is never issued.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public sealed class DamageGroupIdManager
    {
        private readonly Dictionary<string, DamageZoneGroupId> _groupsIds = new Dictionary<string, DamageZoneGroupId>(StringComparer.InvariantCultureIgnoreCase); 
        /// <summary>
        /// The counter only grows, so ids are not reused within one manager.
        /// </summary>
        private uint _nextGroupId = 1;
        
        public DamageZoneGroupId NewUniqueDamageGroupId()
        {
            DamageZoneGroupId damageZoneGroupId = new DamageZoneGroupId(_nextGroupId);
            _nextGroupId++;
            return damageZoneGroupId;
        }
        
        public DamageZoneGroupId GetSlotDamageGroupId(CcgEntityId weaponParentId, string assetName, uint slotNumber, out bool isNewGroup)
        {
            // For example, parent 12, asset "Mine" and slot 2 give the key "P12-AMine-S2".
            return GetDamageZoneGroupId($"P{weaponParentId.Value}-A{assetName}-S{slotNumber}", out isNewGroup);
        }

        public DamageZoneGroupId GetCharacterDamageGroupId(CcgEntityId entityId, string assetName, out bool isNewGroup) {
            // This formats entityId itself rather than its Value, so the key text depends on how
            // CcgEntityId converts to a string.
            return GetDamageZoneGroupId($"P{entityId}-A{assetName}", out isNewGroup);
        }
        
        public DamageZoneGroupId GetTeamDamageGroupId(Team team, string assetName, out bool isNewGroup)
        {
            return GetDamageZoneGroupId($"T{team}-A{assetName}", out isNewGroup);
        }
        
        private DamageZoneGroupId GetDamageZoneGroupId(string stringId, out bool isNewGroup)
        {
            // A repeated key, even one differing only in letter case, returns the stored id. Only
            // a key seen for the first time uses up a counter value.
            if (_groupsIds.TryGetValue(stringId, out DamageZoneGroupId groupId))
            {
                isNewGroup = false;
                return groupId;
            }
            
            groupId = new DamageZoneGroupId(_nextGroupId);
            _nextGroupId++;
            _groupsIds.Add(stringId, groupId);
            isNewGroup = true;
            return groupId;
        }
    }
}
