/*
 * A fixed joystick that ignores drag input while MovementEnabled is false and otherwise drags
 * exactly like its base.
 */
using UnityEngine.EventSystems;

namespace Talvitec.Jas.Client.Features.Abilities
{
    public class AbilityJoystick : FixedJoystick
    {
        public bool MovementEnabled { get; set; }


        public override void OnDrag(PointerEventData eventData)
        {
            if (MovementEnabled == false)
            {
                return;
            }
            
            base.OnDrag(eventData);
        }
    }
}
