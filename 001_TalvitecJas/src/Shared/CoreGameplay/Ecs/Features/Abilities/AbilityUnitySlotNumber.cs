/*
 * Unity component that marks an object as an ability slot and gives its slot number, which
 * defaults to 1.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class AbilityUnitySlotNumber : MonoBehaviour
    {
        public const uint DefaultSlotNumber = 1;

        [SerializeField]
        public uint slotNumber = DefaultSlotNumber;
    }
}
