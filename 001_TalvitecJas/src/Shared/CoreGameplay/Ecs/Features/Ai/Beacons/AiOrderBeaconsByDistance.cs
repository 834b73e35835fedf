/*
 * Behavior-tree action that copies a shared beacon list and sorts the copy by each beacon's stored
 * distance. The order is ascending by default and descending when asc is off, and the input list
 * is left unchanged.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Collections;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Beacons")]
    public class AiOrderBeaconsByDistance : AiEcsActionBase
    {
        public SharedListBeacons inBeacons;
        public SharedListBeacons outBeacons;
        public bool asc = true;

        private static readonly Comparer AscComparer = new(1);
        private static readonly Comparer DescComparer = new(-1);

        protected override TaskStatus OnEcsActionUpdate()
        {
            outBeacons.Value ??= new CollectionOfStructs<AiBeacon>(10);
            outBeacons.Value.Clear();
            for (var i = 0; i < inBeacons.Value.count; i++)
            {
                outBeacons.Value.AddEntry(inBeacons.Value.entries[i]);
            }

            // Only the first count slots are sorted, because the backing array can hold spare
            // capacity past them. Array.Sort is not stable, so beacons with equal distances may
            // end in any order.
            Array.Sort(outBeacons.Value.entries,
                0,
                outBeacons.Value.count,
                asc ? AscComparer : DescComparer);
            return TaskStatus.Success;
        }

        private class Comparer : IComparer<AiBeacon>
        {
            private readonly int _order;

            public Comparer(int order)
            {
                _order = order;
            }

            public int Compare(AiBeacon x, AiBeacon y)
            {
                // Multiplying by the order flips the result. For distances 3 and 5 this gives -1
                // ascending and +1 descending.
                return x.distance.CompareTo(y.distance) * _order;
            }
        }
    }
}
