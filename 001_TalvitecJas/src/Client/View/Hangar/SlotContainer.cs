/*
 * Tags an object with the SlotNumber given to Init, readable but not settable from outside.
 */
using Talvitec.Jas.Meta.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class SlotContainer : MonoBehaviour
    {
        public SlotNumber Slot { get; private set; }

        public void Init(SlotNumber id)
        {
            Slot = id;
        }
    }
}
