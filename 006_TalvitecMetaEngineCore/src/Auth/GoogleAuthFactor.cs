/*
 * Wraps a Google account token, checked by Ensure.NotBlank, as an auth factor with value equality,
 * and sends visitors to the Google overload.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// A Google account token.
    /// </summary>
    public sealed class GoogleAuthFactor : IAuthFactor, IEquatable<GoogleAuthFactor>
    {
        public readonly string Value;

        public GoogleAuthFactor(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        public T Accept<T>(IAuthFactorVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// Uses ordinal string comparison, so tokens that differ only in case are different
        /// factors.
        /// </summary>
        public bool Equals(GoogleAuthFactor other) => other != null && Value == other.Value;

        public override bool Equals(object obj) => obj is GoogleAuthFactor other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();
    }
}
