/*
 * Turns its object about its local Y axis by rotationSpeed degrees per second.
 */
using UnityEngine;

namespace Talvitec.Jas.VFX.Tools
{
    public class SimpleCameraRotator : MonoBehaviour
    {
        public float rotationSpeed = -15f;
        private void Update()
        {
            gameObject.transform.Rotate(0, Time.deltaTime * rotationSpeed, 0);
        }
    }
}
