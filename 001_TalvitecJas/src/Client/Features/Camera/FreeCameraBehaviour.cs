/*
 * Free-flight camera driven directly by Unity's legacy input. WASD moves, Q and E lower and raise,
 * left shift switches to the fast speed, and the mouse turns the view. Pitch is kept in a field
 * and applied to the final camera root, yaw goes to the horizontal root, and translation goes to
 * the move root. Setup must run before Enter, which seeds the pitch from the current root
 * rotation.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class FreeCameraBehaviour : MonoBehaviour, ICameraBehaviour
    {
        [SerializeField]
        private float speed = 10f;

        [SerializeField]
        private float fastSpeedMode = 50f;
        
        [SerializeField]
        private float sensitivity;

        private CameraEnvironment _environment;
        private float _verticalAngle;

        public void Enter()
        {
            // DeltaAngle maps the stored 0..360 Euler angle into -180..180, so 350 becomes -10 and
            // the later clamp does not jump.
            _verticalAngle = Mathf.DeltaAngle(0f, _environment.References.finalCameraRoot.localEulerAngles.x);
        }

        public void Execute(float deltaTime)
        {
            var currentSpeed = GetCurrentSpeed();
            var cameraDirection = _environment.References.finalCameraRoot.forward;
            cameraDirection.Normalize();

            var moveDirection = Vector3.zero;

            if (Input.GetKey(KeyCode.A))
            {
                // Strafing rotates forward by 90 degrees about Y and flattens it, so A and D stay
                // horizontal while looking up or down; W and S follow the pitched forward vector.
                var direction = (Quaternion.Euler(0, -90, 0) * cameraDirection);
                Vector3 newPosition = new Vector3(direction.x, 0, direction.z);
                newPosition.Normalize();
                // Movement is scaled by Time.deltaTime, while the deltaTime argument scales only
                // the mouse rotation.
                moveDirection += newPosition * currentSpeed * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.W))
            {
                moveDirection += currentSpeed * cameraDirection * Time.deltaTime;
            }
            
            if (Input.GetKey(KeyCode.S))
            {
                moveDirection -= currentSpeed * cameraDirection * Time.deltaTime;
            }
            
            if (Input.GetKey(KeyCode.D))
            {
                var direction = (Quaternion.Euler(0, 90, 0) * cameraDirection);
                Vector3 newPosition = new Vector3(direction.x, 0, direction.z);
                newPosition.Normalize();
                moveDirection += newPosition * currentSpeed * Time.deltaTime;
            }
            
            if (Input.GetKey(KeyCode.Q))
            {
                moveDirection += Vector3.down * currentSpeed * Time.deltaTime;
            }
            
            if (Input.GetKey(KeyCode.E))
            {
                moveDirection += Vector3.up * currentSpeed * Time.deltaTime;
            }
            
            var mouseX = Input.GetAxis("Mouse X") * sensitivity;
            var mouseY = Input.GetAxis("Mouse Y") * sensitivity;
            
            var transformCameraRotation = this._environment.References.finalCameraRoot;
            // Pitch is clamped to plus or minus 89 degrees so the view never flips past vertical.
            this._verticalAngle = Mathf.Clamp(this._verticalAngle - mouseY * deltaTime, -89f, 89f);
            transformCameraRotation.localEulerAngles = new Vector3(this._verticalAngle, 0, 0);
            var rotationRoot = this._environment.References.horizontal;
            rotationRoot.eulerAngles = new Vector3(0f, rotationRoot.eulerAngles.y + mouseX * deltaTime, 0f);
            
            _environment.References.moveRoot.position += moveDirection;
        }

        public void Exit() { }

        public void Setup(CameraEnvironment environment) { this._environment = environment; }

        private float GetCurrentSpeed() {
           
            return Input.GetKey(KeyCode.LeftShift) ? fastSpeedMode : speed;
        }
    }
}
