/*
 * Sorts a copy of a target list by a configurable chain of keys. OnInit turns each Order entry
 * into a comparison on distance or hp percentage, negated for descending order. Comparer applies
 * these comparisons in sequence and moves to the next key on a tie. Each update copies inTargets
 * into outTargets and sorts the filled part in place.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiOrderTargets : AiEcsActionBase
    {
        [Serializable]
        public struct Order
        {
            public Objective objective;
            public Direction direction;
        }

        public enum Objective
        {
            Distance,
            HpPercent
        }

        public enum Direction
        {
            Asc,
            Desc
        }

        private Comparer _comparer;

        public SharedListOfTargets inTargets;

        public SharedListOfTargets outTargets;

        public Order[] order;

        protected override void OnInit()
        {
            base.OnInit();
            var functions = new List<Func<AiTarget, AiTarget, int>>();
            foreach (var orderElement in order)
            {
                // mult is declared inside the loop, so each lambda captures its own sign.
                var mult = orderElement.direction == Direction.Asc ? 1 : -1;
                switch (orderElement.objective)
                {
                    case Objective.Distance:
                        functions.Add((x, y) => x.distance.CompareTo(y.distance) * mult);
                        break;
                    case Objective.HpPercent:
                        functions.Add((x, y) => x.hpPercent.CompareTo(y.hpPercent) * mult);
                        break;
                    default:
                        // An objective outside the enum stops initialisation with an exception.
                        throw new ArgumentOutOfRangeException();
                }
            }

            _comparer = new(functions.ToArray());
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            outTargets.Value ??= new(10);
            outTargets.Value.Clear();

            for (var i = 0; i < inTargets.Value.count; i++)
            {
                outTargets.Value.AddEntry(inTargets.Value.entries[i]);
            }

            // Only the first count entries are sorted. Array.Sort is not stable, so targets that
            // are equal on every key may swap places.
            Array.Sort(outTargets.Value.entries, 0, outTargets.Value.count, _comparer);
            return TaskStatus.Success;
        }

        private class Comparer : IComparer<AiTarget>
        {
            private readonly Func<AiTarget, AiTarget, int>[] _order;

            public Comparer(Func<AiTarget, AiTarget, int>[] order)
            {
                _order = order;
            }

            /// <summary>
            /// Example with Distance Asc, then HpPercent Desc: A(5, 0.3), B(5, 0.8) and C(2, 0.1)
            /// sort as C, B, A. An empty order makes every pair compare equal.
            /// </summary>
            public int Compare(AiTarget x, AiTarget y)
            {
                foreach (var func in _order)
                {
                    var res = func(x, y);
                    if (res != 0)
                    {
                        return res;
                    }
                }

                return 0;
            }
        }
    }
}
