/*
 * Lays four frame pieces (left, bottom, top, right) around a cut-out area, so that together they
 * cover the parent of rectTarget except that area. CutByRect measures a given RectTransform in the
 * space of originalParent, turns it into 0–1 anchor fractions for rectTarget, and then calls Sync.
 * Sync reads the cut-out back as a fraction rect and re-anchors each piece around it. The bottom,
 * top and right pieces also resize an inner child by the remainder of their start position modulo
 * the texture tile size. All pieces share rectTarget's parent as the reference size, so that
 * parent must have a non-zero width and height.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Kit
{
    public class CutTiledRectView : MonoBehaviour
    {
        /// <summary>
        /// Size of one texture tile in the parent's units; used only as the modulus in
        /// GetAbsoluteOffset.
        /// </summary>
        [SerializeField]
        private Vector2 textureTileSize;

        [SerializeField]
        private RectTransform left;
        
        [SerializeField]
        private RectTransform right;
        
        [SerializeField]
        private RectTransform bottom;
        
        [SerializeField]
        private RectTransform top;
        
        [SerializeField]
        private RectTransform rectTarget;
        
        [SerializeField]
        private RectTransform bottomInner;
        
        [SerializeField]
        private RectTransform topInner;
        
        [SerializeField]
        private RectTransform rightInner;
        
        /// <summary>
        /// Helper rect that is moved under the cut-out rect to measure it, then moved back under
        /// originalParent.
        /// </summary>
        [SerializeField]
        private RectTransform innerCopyRect;
        
        [SerializeField]
        private RectTransform originalParent;

        private Vector2 TextureTileSize => textureTileSize;

        /// <summary>
        /// Zeroing both offsets makes innerCopyRect fill its own anchor box inside rectTransform.
        /// Reparenting it to originalParent afterwards keeps its world placement and re-expresses
        /// its offsets in originalParent's space.
        /// </summary>
        public void CutByRect(RectTransform rectTransform)
        {
            innerCopyRect.SetParent(rectTransform);
            innerCopyRect.offsetMin = Vector2.zero;
            innerCopyRect.offsetMax = Vector2.zero;
            innerCopyRect.SetParent(originalParent);
            
            var innerOffsetMin = innerCopyRect.offsetMin;
            var innerSize = innerCopyRect.rect;
            var rootRect = ((RectTransform)rectTarget.parent).rect;

            // The offsets are divided by the size of rectTarget's parent to get anchor fractions.
            // Example: parent 1000x500, offsetMin (200,100), inner size 300x200 gives anchorMin
            // (0.2,0.2) and anchorMax (0.5,0.6).
            var viewPortXMin = innerOffsetMin.x / rootRect.width;
            var viewPortYMin = innerOffsetMin.y / rootRect.height;
            var viewPortXMax = viewPortXMin + innerSize.width / rootRect.width;
            var viewPortYMax = viewPortYMin + innerSize.height / rootRect.height;
            
            rectTarget.anchorMin = new Vector2(viewPortXMin, viewPortYMin);
            rectTarget.anchorMax = new Vector2(viewPortXMax, viewPortYMax);
            
            Sync();
        }

        /// <summary>
        /// Left spans the full height from x=0 to the cut-out's left edge. Bottom and top span only
        /// the cut-out's width, below and above it. Right spans the full height from the cut-out's
        /// right edge to x=1.
        /// </summary>
        private void Sync()
        {
            var viewPortTarget = GetViewPortTargetRect();
            
            HandleLeft(viewPortTarget);
            HandleBottom(viewPortTarget);
            HandleTop(viewPortTarget);
            HandleRight(viewPortTarget);
        }

        private void HandleLeft(Rect viewPortTarget)
        {
            left.anchorMin = Vector2.zero;
            left.anchorMax = new Vector2(viewPortTarget.x, 1f);
            Align(left);
        }

        private void HandleBottom(Rect viewPortTarget)
        {
            var viewPortPoint = new Vector2(viewPortTarget.x, 0f);
            bottom.anchorMin = viewPortPoint;
            bottom.anchorMax = new Vector2(viewPortTarget.x + viewPortTarget.width, viewPortTarget.y);

            Align(bottom);
            
            var shift = GetAbsoluteOffset(viewPortPoint);
            bottomInner.offsetMin = -shift;
            bottomInner.offsetMax = shift;
        }

        private void HandleTop(Rect viewPortTarget)
        {
            var viewPortPoint = new Vector2(viewPortTarget.x, viewPortTarget.y + viewPortTarget.height);
            top.anchorMin = viewPortPoint;
            top.anchorMax = new Vector2(viewPortTarget.x + viewPortTarget.width, 1f);

            // Align is called after the inner offsets here, unlike the other handlers; this does
            // not change the result because Align only writes the outer piece's own position and
            // size.
            var shift = GetAbsoluteOffset(viewPortPoint);
            topInner.offsetMin = -shift;
            topInner.offsetMax = shift;
            
            Align(top);
        }

        private void HandleRight(Rect viewPortTarget)
        {
            var viewPortPoint = new Vector2(viewPortTarget.x + viewPortTarget.width, 0f);
            right.anchorMin = viewPortPoint;
            right.anchorMax = Vector2.one;

            Align(right);

            var shift = GetAbsoluteOffset(viewPortPoint);
            rightInner.offsetMin = -shift;
            rightInner.offsetMax = shift;
        }

        /// <summary>
        /// With zero anchoredPosition and sizeDelta, the rect matches its anchor box exactly, so
        /// only the anchors set by the handlers decide its placement.
        /// </summary>
        private void Align(RectTransform target)
        {
            target.anchoredPosition = Vector2.zero;
            target.sizeDelta = Vector2.zero;
        }

        /// <summary>
        /// Position comes from rectTarget's anchorMin, but width and height come from its actual
        /// rect divided by the parent size. Any sizeDelta on rectTarget is therefore included in
        /// the size.
        /// </summary>
        private Rect GetViewPortTargetRect()
        {
            var rootRect = ((RectTransform)rectTarget.parent).rect;
            var targetRect = rectTarget.rect;
            
            var width = targetRect.width;
            var height = targetRect.height;
            var minAnchor = rectTarget.anchorMin;

            return new Rect(minAnchor.x, minAnchor.y, width / rootRect.width, height / rootRect.height);
        }

        /// <summary>
        /// Converts a fraction point to parent units and keeps the remainder modulo the tile size.
        /// Example: parent width 1000, tile 64, x 0.2 gives 200 % 64 = 8. The caller then pushes
        /// the inner rect's min 8 units out and its max 8 units out on that axis.
        /// </summary>
        private Vector2 GetAbsoluteOffset(Vector2 viewPortPoint)
        {
            var rootRect = ((RectTransform)rectTarget.parent).rect;
            var horizontalShift = viewPortPoint.x * rootRect.width % TextureTileSize.x;
            var verticalShift = viewPortPoint.y * rootRect.height % TextureTileSize.y;

            return new Vector2(horizontalShift, verticalShift);
        }
    }
}
