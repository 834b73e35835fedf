// Stand-in for UnityEngine.RectTransform: the transform of UI objects. Its rectangle comes from the anchors
// (fractions of the parent rectangle), the pivot and sizeDelta; anchoredPosition is the pivot's place relative
// to the anchors, kept in localPosition as Unity does.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        protected internal RectTransform() { }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set { var anchored = anchoredPosition; m_AnchorMin = value; anchoredPosition = anchored; }
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set { var anchored = anchoredPosition; m_AnchorMax = value; anchoredPosition = anchored; }
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set { var anchored = anchoredPosition; m_Pivot = value; anchoredPosition = anchored; }
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            // Children keep their localPosition when this rect's size or anchors change, so their
            // anchoredPosition shifts. Unity keeps the children's anchoredPosition and moves them
            // with their anchors.
            set => m_SizeDelta = value;
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var reference = AnchorReference();
                return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
            }
            set
            {
                var reference = AnchorReference();
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                var anchored = anchoredPosition;
                return new Vector3(anchored.x, anchored.y, localPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                var local = localPosition;
                localPosition = new Vector3(local.x, local.y, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                var anchored = anchoredPosition;
                return new Vector2(anchored.x - m_SizeDelta.x * m_Pivot.x, anchored.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                var current = offsetMin;
                var dx = value.x - current.x;
                var dy = value.y - current.y;
                var anchored = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
                anchoredPosition = new Vector2(anchored.x + dx * (1f - m_Pivot.x), anchored.y + dy * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                var anchored = anchoredPosition;
                return new Vector2(anchored.x + m_SizeDelta.x * (1f - m_Pivot.x), anchored.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                var current = offsetMax;
                var dx = value.x - current.x;
                var dy = value.y - current.y;
                var anchored = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
                anchoredPosition = new Vector2(anchored.x + dx * m_Pivot.x, anchored.y + dy * m_Pivot.y);
            }
        }

        /// <summary>The rectangle in local space: the pivot is at the origin.</summary>
        public Rect rect
        {
            get
            {
                var parentSize = ParentSize();
                var width = m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * parentSize.x;
                var height = m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * parentSize.y;
                return new Rect(-m_Pivot.x * width, -m_Pivot.y * height, width, height);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var parentSize = ParentSize();
            if (axis == Axis.Horizontal)
                m_SizeDelta = new Vector2(size - (m_AnchorMax.x - m_AnchorMin.x) * parentSize.x, m_SizeDelta.y);
            else
                m_SizeDelta = new Vector2(m_SizeDelta.x, size - (m_AnchorMax.y - m_AnchorMin.y) * parentSize.y);
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array or one shorter than four throws here, while Unity logs an error and
            // returns without writing.
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        private Vector2 ParentSize()
        {
            return m_Parent is RectTransform parentRect ? parentRect.rect.size : Vector2.zero;
        }

        private Vector2 AnchorReference()
        {
            if (!(m_Parent is RectTransform parentRect)) return Vector2.zero;
            var r = parentRect.rect;
            return new Vector2(
                r.x + r.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
                r.y + r.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
        }
    }
}
