/*
 * Turns this object about its local up axis at 30 degrees per second while A or D is held, in
 * opposite directions; holding both cancels out.
 */
using UnityEngine;

namespace Talvitec.Jas
{
    public class RotateFocusCharacter : MonoBehaviour
    {
        private void Start()
        {
            
        }

        private void Update()
        {
            if (Input.GetKey(KeyCode.A))
            {
                transform.Rotate(Vector3.up * 30 * Time.deltaTime);
            }

            if (Input.GetKey(KeyCode.D))
            {
                transform.Rotate(-Vector3.up * 30 * Time.deltaTime);
            }
        }
    }
}
