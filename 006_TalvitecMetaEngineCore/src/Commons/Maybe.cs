/*
 * Represents an optional value as a struct: Some marks a value as present, even null, while None
 * is the default struct with HasValue false. Map, FlatMap and Just run code only when a value is
 * present, and TryGet, Get and the GetOrElse overloads read it out. The type also enumerates as
 * zero or one item, so it works with foreach and LINQ. The static Maybe class adds extension
 * helpers that build instances from plain values, dictionary lookups and nullable structs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public readonly struct Maybe<T> : IEnumerable<T>
    {
        readonly T _value;
        
        /// <summary>
        /// Never assigned, so it is the default struct: HasValue false and _value default(T).
        /// </summary>
        public static readonly Maybe<T> None;
        
        public readonly bool HasValue;

        public static Maybe<T> Some(T value)
        {
            return new Maybe<T>(value, hasValue: true);
        }

        Maybe(T value, bool hasValue)
        {
            _value = value;
            HasValue = hasValue;
        }
        
        public bool TryGet(out T value)
        {
            if (HasValue)
            {
                value = _value;
                return true;
            }

            value = default;
            return false;
        }

        public Maybe<R> Map<R>(Func<T, R> f)
        {
            if (!HasValue)
            {
                return Maybe<R>.None;
            }
            // If f returns null the result is still Some(null), not None.
            return Maybe<R>.Some(f(_value));
        }
        
        public Maybe<T> Just(Action<T> action)
        {
            if (HasValue)
            {
                action(_value);
            }

            // Returns the same instance so calls can be chained, e.g. x.Just(log).Map(f).
            return this;
        }
        
        public Maybe<R> FlatMap<R>(Func<T, Maybe<R>> f)
        {
            return HasValue
                ? f(_value)
                : Maybe<R>.None;
        }
        
        /// <summary>
        /// The value; throws when there is none.
        /// </summary>
        public T Get()
        {
            if (!HasValue) throw new MetaEngineException($"Can't get value from empty Maybe<{typeof(T).Name}>.");
            return _value;
        }

        public T GetOrElse()
        {
            // Returns _value without checking HasValue; for None that is default(T), e.g. 0 for
            // int or null for a reference type.
            return _value;
        }

        public T GetOrElse(T defaultValue)
        {
            return HasValue
                ? _value
                : defaultValue;
        }

        public T GetOrElse(Func<T> defaultValue)
        {
            return HasValue
                ? _value
                : defaultValue();
        }

        public bool Equals(Maybe<T> other)
        {
            // Two Nones compare equal because both hold default(T); Some(default) and None differ
            // only through HasValue.
            return HasValue == other.HasValue && EqualityComparer<T>.Default.Equals(_value, other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is Maybe<T> other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (EqualityComparer<T>.Default.GetHashCode(_value) * 397) ^ HasValue.GetHashCode();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Yields once when present, so an empty Maybe enumerates as an empty sequence.
            if (HasValue)
            {
                yield return _value;
            }
        }

        public override string ToString()
        {
            return HasValue
                ? $"Some({_value})"
                : "None()";
        }

        /// <summary>
        /// Any T converts to Some, including null, so assigning null to a Maybe of a reference type
        /// gives a present null rather than None.
        /// </summary>
        public static implicit operator Maybe<T>(T value)
        {
            return Some(value);
        }

        public static bool operator ==(Maybe<T> aOpt, Maybe<T> bOpt)
        {
            return aOpt.Equals(bOpt);
        }

        public static bool operator !=(Maybe<T> aOpt, Maybe<T> bOpt)
        {
            return !aOpt.Equals(bOpt);
        }

        public static bool operator ==(Maybe<T> aOpt, T bOpt)
        {
            // Comparing with a raw value is false for None whatever the value, even default(T).
            return aOpt.HasValue && EqualityComparer<T>.Default.Equals(aOpt._value, bOpt);
        }

        public static bool operator !=(Maybe<T> aOpt, T bOpt)
        {
            return !aOpt.HasValue || !EqualityComparer<T>.Default.Equals(aOpt._value, bOpt);
        }
    }
    
    public static class Maybe
    {
        public static Maybe<T> Some<T>(this T value)
        {
            return Maybe<T>.Some(value);
        }

        public static Maybe<T> None<T>()
        {
            return Maybe<T>.None;
        }

        public static Maybe<TValue> FindBy<TKey, TValue>(this IReadOnlyDictionary<TKey,TValue> dict, TKey key)
        {
            // A key that is present with a null value gives Some(null), not None.
            if(!dict.TryGetValue(key, out TValue value))
            {
                return Maybe<TValue>.None;
            }
            return Maybe<TValue>.Some(value);
        }
        
        public static Maybe<TValue> ToMaybe<TValue>(this TValue? value)
            where TValue: struct
        {
            if (!value.HasValue)
            {
                return Maybe<TValue>.None;
            }

            return Some(value.Value);
        }
    }
}
