/*
 * Auth factor wrapping a non-blank player id. It has value equality, so two factors with the same
 * id compare equal and hash alike, and visitors dispatch on it through Accept.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// A Game Center player id.
    /// </summary>
    public sealed class GameCenterPlayerIdAuthFactor : IAuthFactor, IEquatable<GameCenterPlayerIdAuthFactor>
    {
        public readonly string Value;

        public GameCenterPlayerIdAuthFactor(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        public T Accept<T>(IAuthFactorVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// Compares by ordinal string equality; a null other gives false.
        /// </summary>
        public bool Equals(GameCenterPlayerIdAuthFactor other) => other != null && Value == other.Value;

        public override bool Equals(object obj) => obj is GameCenterPlayerIdAuthFactor other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();
    }
}
