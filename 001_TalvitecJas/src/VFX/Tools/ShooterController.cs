/*
 * Spawns a projectile prefab at its own position and rotation on each left click, and turns
 * smoothly toward the point under the mouse.
 */
using UnityEngine;

namespace Talvitec.Jas.VFX.Tools
{
    public class ShooterController : MonoBehaviour
    {
        public GameObject projectile;
        public float rotationSpeed = 15f;
        private Vector3 mouseWorldPosition;
        private Camera _mainCamera;

        private void Start()
        {
            _mainCamera = Camera.main;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var go = gameObject;
                Instantiate(projectile, go.transform.position, go.transform.rotation);
            }
            
            var ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            // When the ray hits nothing, the last hit point stays the aim.
            if (Physics.Raycast(ray, out var raycastHit))
            {
                mouseWorldPosition = raycastHit.point;
            }

            var direction = mouseWorldPosition - transform.position;
            var rotation = Quaternion.LookRotation(direction);
            // The Lerp factor is rotationSpeed times frame time, e.g. 15 x 0.02 = 0.3 of the
            // remaining turn per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
        }
    }
}
