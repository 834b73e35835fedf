/*
 * An auth factor the game makes itself. It holds a token checked by Ensure.NotBlank, is compared
 * by its exact string value and is passed to visitors like the other factor kinds.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// A token the game makes itself for a new player.
    /// </summary>
    public sealed class InternalAuthFactor : IAuthFactor, IEquatable<InternalAuthFactor>
    {
        public readonly string Value;

        public InternalAuthFactor(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        /// <summary>
        /// The GUID's "N" format is 32 lowercase hex digits with no hyphens, so a generated token
        /// is never blank.
        /// </summary>
        public static InternalAuthFactor Generate() => new InternalAuthFactor(Guid.NewGuid().ToString("N"));

        public T Accept<T>(IAuthFactorVisitor<T> visitor) => visitor.Visit(this);

        public bool Equals(InternalAuthFactor other) => other != null && Value == other.Value;

        public override bool Equals(object obj) => obj is InternalAuthFactor other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();
    }
}
