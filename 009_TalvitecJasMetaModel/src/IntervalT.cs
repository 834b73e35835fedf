/*
 * Generic interval whose ends are each optional, where a missing end means that side is unbounded.
 * Open means both ends are missing and Closed means both are present, so an interval with one end
 * is neither. Equals checks the exact type and then calls Equals with the value cast to
 * Interval<T>. Hashing combines both ends.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model {
    public sealed partial class Interval<T> where T : IComparable<T> {
        public readonly Maybe<T> Left;
        public readonly Maybe<T> Right;

        /// <summary>
        /// Both ends are present, so an interval built this way is always Closed.
        /// </summary>
        public Interval(T left, T right) {
            Left = Maybe<T>.Some(left);
            Right = Maybe<T>.Some(right);
        }

        public Interval(Maybe<T> left, Maybe<T> right) {
            Left = left;
            Right = right;
        }

        public bool Open => OpenLeft && OpenRight;
        public bool OpenLeft => !Left.HasValue;
        public bool OpenRight => !Right.HasValue;
        
        public bool Closed => !OpenLeft && !OpenRight;

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }
    
            if (ReferenceEquals(this, obj)) {
                return true;
            }
    
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((Interval<T>)obj);
        }
    
        public override int GetHashCode() {
            return HashCode.Combine(Left, Right);
        }
    }
}
