/*
 * Interns strings as Symbol instances: ValueOf returns the single instance made for a given
 * string, creating it on first sight with the next sequential index. Equality and hashing use only
 * that index, so two symbols are equal exactly when they came from the same string.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared
{
    public sealed class Symbol: IEquatable<Symbol>
    {
        private static readonly Dictionary<string, Symbol> Symbols = new Dictionary<string, Symbol>();

        public static Symbol ValueOf(string str)
        {
            // The lock covers both lookup and insert, so two threads can't create different
            // symbols or indices for one string; a null string makes the dictionary throw
            // ArgumentNullException.
            lock (Symbols) {
                if (Symbols.TryGetValue(str, out Symbol symbol)) {
                    return symbol;
                }

                // Indices start at 0 and grow by one per distinct string, e.g. the first three new
                // strings get 0, 1 and 2.
                int index = _nextIndex++;
                symbol = new Symbol(index, str);
                Symbols.Add(str, symbol);

                return symbol;
            }
        }

        private static int _nextIndex;
        public readonly int Index;
        public readonly string Value;

        private Symbol(int index, string value)
        {
            this.Index = index;
            this.Value = value;
        }

        public override string ToString()
        {
            return this.Value;
        }

        public bool Equals(Symbol other)
        {
            if (ReferenceEquals(other, this)) {
                return true;
            }

            return other != null && this.Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || (obj is Symbol other && this.Equals(other));
        }

        public override int GetHashCode()
        {
            return this.Index;
        }

        public static bool operator ==(Symbol left, Symbol right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Symbol left, Symbol right)
        {
            return !Equals(left, right);
        }
    }
}
