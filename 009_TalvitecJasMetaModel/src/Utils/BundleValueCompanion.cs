/*
 * Converts a single BundleValue into an enum, a Currency, a Faction or a list of strings. It also
 * packs a string sequence into a snapshot whose keys are the positions 0, 1, 2 and so on.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class BundleValueCompanion
    {
        public static T AsEnum<T>(this BundleValue value) where T : Enum
        {
            // A string is matched to an enum member name ignoring case; an int is converted by
            // Enum.ToObject, which also accepts numbers that no member defines.
            if (value.TryGetAsString(out string s))
            {
                return (T) Enum.Parse(typeof(T), s, true);
            }

            if (value.TryGetAsInt(out int i))
            {
                return (T) Enum.ToObject(typeof(T), i);
            }

            throw new InvalidOperationException("Bundle value with type " + value.UnderlyingType.Name +
                                                        " can not be converted to enum");
        }

        public static Currency AsCurrency(this BundleValue value) => Currency.ValueOf(value.AsString());

        public static Faction AsFaction(this BundleValue value) => Faction.ValueOf(value.AsString());

        public static IReadOnlyList<string> AsStringList(this BundleValue value)
        {
            var bundleSnapshot = value.AsBundleSnapshot();
            // Keys are read as 0 to EntriesCount − 1, the layout ToBundleValue writes: ["a", "b"]
            // is stored under keys 0 and 1 and read back in that order.
            var result = new string[bundleSnapshot.EntriesCount];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = bundleSnapshot[(BundleKey) i].AsString();
            }

            return result;
        }
        
        public static BundleValue ToBundleValue(this IEnumerable<string> source)
        {
            var i = 0;
            var destination = new Bundle();

            foreach (var s in source)
            {
                destination[(BundleKey) i++] = s;
            }

            return destination.CreateSnapshot();
        }
    }
}
