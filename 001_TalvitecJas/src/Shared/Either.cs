/*
 * Holds exactly one of two alternatives, with a flag that records which side was set. The two
 * static factories are the only way to pick a side. The getters either throw or report false when
 * asked for the side that wasn't set. Equality, hashing and the operators compare the flag and
 * both stored fields; the field for the unset side keeps its type's default.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared
{
    public readonly struct Either<TLeft, TRight> : IEquatable<Either<TLeft, TRight>>
    {
        public static Either<TLeft, TRight> Left(TLeft left)
        {
            return new Either<TLeft, TRight>(left, default(TRight), true);
        }

        public static Either<TLeft, TRight> Right(TRight right)
        {
            return new Either<TLeft, TRight>(default(TLeft), right, false);
        }

        /// <summary>
        /// Private, so a value comes only from Left, Right or the struct's default. The default has
        /// _isLeft false, so it reads as Right holding default(TRight).
        /// </summary>
        private Either(TLeft left, TRight right, bool isLeft)
        {
            this._left = left;
            this._right = right;
            this._isLeft = isLeft;
        }

        /// <summary>
        /// Throws InvalidOperationException when the value holds the other side; TryGetLeft and
        /// TryGetRight report the same case as false instead.
        /// </summary>
        public TLeft GetLeft()
        {
            if (!this.TryGetLeft(out TLeft value)) {
                throw new InvalidOperationException("Left value is not set.");
            }

            return value;
        }

        public TRight GetRight()
        {
            if (!this.TryGetRight(out TRight value)) {
                throw new InvalidOperationException("Right value is not set.");
            }

            return value;
        }

        [Pure]
        public bool TryGetLeft(out TLeft left)
        {
            if (this._isLeft) {
                left = this._left;

                return true;
            }

            left = default(TLeft);

            return false;
        }

        [Pure]
        public bool TryGetRight(out TRight right)
        {
            if (this._isLeft) {
                right = default(TRight);

                return false;
            }

            right = this._right;

            return true;
        }

        /// <summary>
        /// Equal only when both hold the same side and both fields match; the unset field is
        /// default on both sides, so it never makes two values of the same side differ.
        /// </summary>
        public bool Equals(Either<TLeft, TRight> other)
        {
            return
                this._isLeft == other._isLeft &&
                EqualityComparer<TLeft>.Default.Equals(this._left, other._left) &&
                EqualityComparer<TRight>.Default.Equals(this._right, other._right);
        }

        public override bool Equals(object obj)
        {
            return obj is Either<TLeft, TRight> option && this.Equals(option);
        }

        /// <summary>
        /// Mixes both fields and the flag with multiplier 397 in unchecked arithmetic, so overflow
        /// wraps instead of throwing; equal values hash alike because Equals uses the same three
        /// parts.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = EqualityComparer<TLeft>.Default.GetHashCode(this._left);
                hashCode = (hashCode * 397) ^ EqualityComparer<TRight>.Default.GetHashCode(this._right);
                hashCode = (hashCode * 397) ^ this._isLeft.GetHashCode();

                return hashCode;
            }
        }

        public static bool operator ==(Either<TLeft, TRight> left, Either<TLeft, TRight> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Either<TLeft, TRight> left, Either<TLeft, TRight> right)
        {
            return !left.Equals(right);
        }

        private readonly TLeft  _left;
        private readonly TRight _right;
        private readonly bool   _isLeft;
    }
}
