/*
 * MonoBehaviour that inserts empty GameObjects between a target transform and its parent, and
 * removes them again, so several users can each own one layer. IncreaseHierarchy wraps the target
 * in a new root that takes over the target's former local pose, then returns an id.
 * RemoveHierarchy splices one layer out by id, in any order, relinks its neighbours in
 * _hierarchyMap and destroys the layer's GameObject. RemoveAll peels the layers off from the
 * innermost outwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class HierarchyController : MonoBehaviour
    {
        [SerializeField]
        private Transform target;

        /// <summary>
        /// Ordered from outermost to innermost: Parent is what a layer's root hangs under, Middle
        /// is the inserted root, and Child hangs under Middle. The last entry's Child is always the
        /// target.
        /// </summary>
        private readonly List<HierarchyData> _hierarchyMap = new List<HierarchyData>();
        private int _counter = 0;
        private Vector3 _targetLocalPosition;
        private Quaternion _targetLocalRotation = Quaternion.identity;

        /// <summary>
        /// Ids only increase and are never reused, so a stale id simply finds no entry.
        /// </summary>
        private int GetId => _counter++;

        public int IncreaseHierarchy(out Transform newRoot)
        {
            var id = GetId;

            // The first layer's middle object holds target's own local pose; the others sit at zero.
            if (_hierarchyMap.Count == 0)
            {
                _targetLocalPosition = target.localPosition;
                _targetLocalRotation = target.localRotation;
            }

            var newRootObject = new GameObject($"dynamicHierarchy_{id}");
            newRoot = newRootObject.transform;

            Transform parent = target.parent;
            newRoot.SetParent(parent);
            // SetParent keeps world pose, and newRoot now occupies the target's old place, so
            // after the next line the target sits at local zero with identity rotation under it.
            newRoot.localPosition = target.localPosition;
            newRoot.localRotation = target.localRotation;
            newRoot.localScale = Vector3.one;

            target.SetParent(newRoot);

            // The previous innermost layer used to hold the target directly; its Child becomes the
            // new root.
            if (_hierarchyMap.Count > 0)
            {
                var last = _hierarchyMap.Count - 1;
                var lastRootData = _hierarchyMap[last];
                _hierarchyMap[last] = new HierarchyData(lastRootData.Id, lastRootData.Parent, lastRootData.Middle,
                    newRoot);
            }

            _hierarchyMap.Add(new HierarchyData(id, parent, newRoot, target));
            return id;
        }

        public void RemoveHierarchy(int hierarchyId)
        {
            // An unknown or already removed id leaves everything unchanged.
            var index = _hierarchyMap.FindIndex(data => data.Id == hierarchyId);
            if (index > -1)
            {
                var isFirst = index == 0;
                var isLast = index == _hierarchyMap.Count - 1;

                var removeRootData = _hierarchyMap[index];

                // The child moves up to the removed layer's parent and its local pose is
                // overwritten. Any offset applied to the removed Middle is dropped, and the first
                // layer gets back the target's saved original pose.
                removeRootData.Child.SetParent(removeRootData.Parent);
                removeRootData.Child.localPosition = isFirst ? _targetLocalPosition : Vector3.zero;
                removeRootData.Child.localRotation = isFirst ? _targetLocalRotation : Quaternion.identity;

                // Example with layers R0, R1, R2: removing R1 moves R2 under R0, entry 0's Child
                // becomes R2, and entry 2's Parent becomes R0.
                if (!isFirst)
                {
                    var prev = index - 1;
                    var prevData = _hierarchyMap[prev];
                    _hierarchyMap[prev] = new HierarchyData(prevData.Id, prevData.Parent, prevData.Middle,
                        removeRootData.Child);
                }

                if (!isLast)
                {
                    var next = index + 1;
                    var nextData = _hierarchyMap[next];
                    _hierarchyMap[next] =
                        new HierarchyData(nextData.Id, removeRootData.Parent, nextData.Middle, nextData.Child);
                }

                _hierarchyMap.RemoveAt(index);

                // Its child has already been moved out, so destroying the Middle object doesn't
                // take the rest of the chain with it.
                Destroy(removeRootData.Middle.gameObject);
            }
        }

        public void RemoveAll()
        {
            // Walking backwards removes the last entry each time, so the remaining indices stay
            // valid.
            for (int i = _hierarchyMap.Count - 1; i >= 0; i--)
            {
                var id = _hierarchyMap[i].Id;
                RemoveHierarchy(id);
            }
        }

        /// <summary>
        /// Entries are immutable, so relinking replaces a whole list element instead of editing
        /// fields.
        /// </summary>
        private readonly struct HierarchyData
        {
            public readonly Transform Parent;
            public readonly Transform Middle;
            public readonly Transform Child;

            public readonly int Id;

            public HierarchyData(int id, Transform parent, Transform middle, Transform child)
            {
                Id = id;
                Parent = parent;
                Middle = middle;
                Child = child;
            }
        }
    }
}
