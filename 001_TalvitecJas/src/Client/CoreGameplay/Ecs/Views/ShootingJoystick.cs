/*
 * Extends the fixed joystick so a touch also reports whether it began inside the shootArea image.
 * isShoot is set on press, only from the press position, and cleared on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class ShootingJoystick: FixedJoystick
    {
        [SerializeField] public Image shootArea;

        
        /// <summary>
        /// Reused on every check so each press does not allocate a new corner array.
        /// </summary>
        private readonly Vector3[] _shootAreaCorners = new Vector3[4];

        [HideInInspector]
        public bool isShoot;
        
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            isShoot = IsInShootArea(eventData.position);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            isShoot = false;
        }

        /// <summary>
        /// Tests the point against the rectangle spanned by world corner 0 (bottom-left) and corner
        /// 2 (top-right), including its edges.
        /// </summary>
        private bool IsInShootArea(Vector2 pos)
        {
            shootArea.rectTransform.GetWorldCorners(_shootAreaCorners);
            var downLeft = _shootAreaCorners[0];
            var upRight = _shootAreaCorners[2];
            
            return pos.x >= downLeft.x 
                   && pos.y >= downLeft.y 
                   && pos.x <= upRight.x 
                   && pos.y <= upRight.y;
        }
    }
}
