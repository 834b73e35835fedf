/*
 * Wraps a read-only collection of auth factors as an enumerable with a count, and offers a shared
 * empty instance so callers need not allocate one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class AuthFactors : IEnumerable<IAuthFactor>
    {
        public static readonly AuthFactors Empty = new AuthFactors(Array.Empty<IAuthFactor>());

        private readonly IReadOnlyCollection<IAuthFactor> _factors;

        public AuthFactors(
            IReadOnlyCollection<IAuthFactor> factors, 
            bool copy = true
        )
        {
            // With copy left true, the factors are copied into a new list, so later changes to the
            // caller's collection don't show here; with copy false, the caller's collection is
            // kept as is and is not null-checked.
            _factors = copy
                ? new List<IAuthFactor>(Ensure.NotNull(factors, nameof(factors)))
                : factors
                ;
        }

        public int Count => _factors.Count;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IAuthFactor> GetEnumerator()
        {
            return _factors.GetEnumerator();
        }
    }
}
