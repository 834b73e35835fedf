/*
 * Scrolls the texture offset of this object's renderer over time without touching its shared
 * material. OnEnable finds the Renderer and reads the starting tiling and offset from the shared
 * material. Start decides once which axes move. Update then advances the offset each frame and
 * pushes it through a per-renderer property block.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.TA.Materials
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public class UVOffsetAnim : MonoBehaviour
    {
        [Tooltip("Enable gizmo for the component to preview scroll in Editor")]

        [SerializeField] private float scrollSpeedX;

        [Tooltip("Enable gizmo for the component to preview scroll in Editor")]

        [SerializeField] private float scrollSpeedY;


        /// <summary>
        /// Set in OnEnable; when it is missing, the component turns itself off and Update returns
        /// early.
        /// </summary>
        private Renderer _scrollRenderer;
        
        private MaterialPropertyBlock _materialPropertyBlock;
        
        /// <summary>
        /// Holds tiling in x and y and offset in z and w, matching the layout of a Unity _ST
        /// vector; only z and w are changed here.
        /// </summary>
        private       Vector4 _tileOffset;
        private static readonly int BaseMapTileOffsetID = Shader.PropertyToID("_BaseMap_ST");
        
        private void OnDrawGizmos ()
        {
        }

        private void OnEnable() 
        {
            _scrollRenderer = GetComponent<Renderer> ();
            if (!_scrollRenderer) {
                Debug.LogWarning ("Renderer not found!, Disabling component.", this);
                enabled = false;
                return;
            }

            // The block is created once and reused across enable cycles, so no new block is
            // allocated each time.
            if (_materialPropertyBlock == null)
            {
                _materialPropertyBlock = new MaterialPropertyBlock();
            }
            
            // Reading from sharedMaterial keeps the material's own tiling in x and y and starts
            // scrolling from its authored offset.
            _tileOffset = _scrollRenderer.sharedMaterial.GetVector(BaseMapTileOffsetID);
        }

        private void OnDisable ()
        {
            
        }
        
        private bool _updateOffsetX = true;
        private bool _updateOffsetY = true;

        private void Start ()
        {
            // Axes with a speed of effectively zero are skipped, so a component with both speeds
            // at zero does no work in Update.
            _updateOffsetX = Mathf.Abs(scrollSpeedX) >= Mathf.Epsilon;
            _updateOffsetY = Mathf.Abs(scrollSpeedY) >= Mathf.Epsilon;
        }

        private void Update ()
        {
            if (!_scrollRenderer) {
                return;
            }
            
            if (!_updateOffsetX && !_updateOffsetY) {
                return;
            }

            if (_updateOffsetX)
            {
                // Repeat keeps the offset in [0, 1): with z = 0.95, speed 0.1 and deltaTime 1, the
                // sum 1.05 wraps to 0.05.
                _tileOffset.z = Mathf.Repeat(_tileOffset.z + scrollSpeedX * Time.deltaTime, 1f);
            }

            if (_updateOffsetY)
            {
                _tileOffset.w = Mathf.Repeat(_tileOffset.w + scrollSpeedY * Time.deltaTime, 1f);
            }

            _materialPropertyBlock.SetVector(BaseMapTileOffsetID, _tileOffset);
            // The property block overrides the value only for this renderer, so other users of the
            // same material do not scroll.
            _scrollRenderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }
}
