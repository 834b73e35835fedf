/*
 * Inspector-configured ability slot that also serves as a hierarchy node. It is identified by its
 * slot number, placed at its mount point and tagged as an ability. It raises
 * OnHierarchyNodeRemoved when destroyed.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class CharacterAbilityUnitySlot : MonoBehaviour, IHierarchyNode
    {
        public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;

        public uint                         slotNumber;
        public UnityAbilityBase             ability;
        public UnityCooldownBase            cooldown;
        public Transform                    mountPoint;
        
        /// <summary>
        /// The id is the slot number as decimal text, so slot 2 gives the id "2". Two slots with
        /// the same number share an id.
        /// </summary>
        public HierarchyId Id => HierarchyId.ValueOf(slotNumber.ToString());
        
        public Transform Transform => mountPoint;

        /// <summary>
        /// A new one-element array is allocated on every read.
        /// </summary>
        public IReadOnlyCollection<HierarchyNodeTag> NodeTags => new[] { HierarchyNodeTag.Ability };

        private void OnDestroy() => OnHierarchyNodeRemoved?.Invoke();
        
        /// <summary>
        /// Runs in the editor. If only one of ability and cooldown is set, the missing one is
        /// looked up on the other's GameObject. If both are missing, an error is logged.
        /// </summary>
        private void OnValidate()
        {
            if (ability != null && cooldown != null)
            {
                return;
            }

            if (ability == null && cooldown == null)
            {
                UnityEngine.Debug.LogError($"{gameObject.name} CharacterAbilityUnitySlot is empty");
                return;
            }

            if (ability == null)
            {
                ability = cooldown.gameObject.GetComponent<UnityAbilityBase>();
            }
            else if (cooldown == null)
            {
                cooldown = ability.gameObject.GetComponent<UnityCooldownBase>();
            }
        }
    }
}
