/*
 * On start, pushes its Rigidbody once along its forward axis by force, and destroys the object 2.5
 * seconds later.
 */
using UnityEngine;

namespace Talvitec.Jas.VFX.Tools
{
    public class SimpleProjectileSphere : MonoBehaviour
    {
        public float force;
        private Rigidbody _rb;

        private void Start()
        {
            _rb = GetComponent<Rigidbody>();
            _rb.AddForce(transform.forward * force);
            Destroy(gameObject, 2.5f);
        }
    }
}
