/*
 * Display and lookup helpers for meta views. LevelView turns stored levels into displayed numbers,
 * and the Try methods search components on a MetaViewEntity's own GameObject, not its children.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Unlocks;
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public static class MetaViewExtensions
    {
        /// <summary>
        /// Shows the stored value plus one, so a stored 0 displays as level 1.
        /// </summary>
        public static int LevelView(this AccountLevelRequirement requirement)
        {
            return requirement.Value + 1;
        }
        
        public static int LevelView(this FactionLevelRequirement requirement)
        {
            return requirement.Value + 1;
        }
        
        public static int LevelView(this FactionProgression progression)
        {
            return progression.Level + 1;
        }
        
        public static int LevelView(this AccountProgression accountProgression)
        {
            return accountProgression.Level + 1;
        }

        /// <summary>
        /// Returns the first weapon slot component whose number equals slot.Number. When none match
        /// it returns false and a null component.
        /// </summary>
        public static bool TryGetWeaponSlot(this MetaViewEntity viewEntity, SlotNumber slot, out MetaWeaponSlotComponent viewComponent)
        {
            var weaponSlots = viewEntity.gameObject.GetComponents<MetaWeaponSlotComponent>();
            viewComponent = weaponSlots.FirstOrDefault(x => x.number == slot.Number);
            return viewComponent != null;
        }

        /// <summary>
        /// Finds the single T on the object whose ID equals id, comparing strings case-sensitively.
        /// No match returns false with default; two or more matches throw, naming the object and
        /// the id.
        /// </summary>
        public static bool TryGetIdentifierComponent<T>(this MetaViewEntity metaViewEntity, string id, out T result) where T : IIdentifierEntity
        {
            result = default;
            var gameObject = metaViewEntity.gameObject;
            var components = gameObject.GetComponents<T>();
            if (components == null || components.Length == 0)
            {
                return false;
            }

            var count = 0;
            foreach (var component in components)
            {
                if (component.ID != id)
                {
                    continue;
                }
                
                if (count > 0)
                    throw new Exception($"{gameObject.name}. have multiple matches id: {id}");
                result = component;
                count++;
            }

            return count > 0;
        }
    }
}
