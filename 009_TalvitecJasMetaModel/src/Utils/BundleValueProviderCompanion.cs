/*
 * Reads a key from any IBundleValueProvider and converts it to a string, int, bool, enum,
 * DateTime, float, Faction or TimeSpan, either through a Try method with an out value or as a
 * Maybe. A missing key never throws in these methods: Try methods return false with null, 0 or
 * default, and Find methods return None. A present key is always reported as found, and its value
 * goes through the matching As conversion.
 */
using System;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class BundleValueProviderCompanion
    {
        public static bool TryGetAsString(this IBundleValueProvider bundle, BundleKey key, out string value)
        {
            // The out value is set to null on the miss path because an out parameter must be
            // assigned before returning.
            if (!bundle.TryGet(key, out BundleValue v))
            {
                value = null;
                return false;
            }

            value = v.AsString();
            return true;
        }

        public static bool TryGetAsInt(this IBundleValueProvider bundle, BundleKey key, out int value)
        {
            if (!bundle.TryGet(key, out BundleValue v))
            {
                value = 0;
                return false;
            }

            value = v.AsInt();
            return true;
        }

        public static bool TryGetAsTimeSpan(this IBundleValueProvider bundle, BundleKey key, out TimeSpan value)
        {
            if (!bundle.TryGet(key, out BundleValue v))
            {
                value = default(TimeSpan);
                return false;
            }

            value = v.AsTimeSpan();
            return true;
        }

        /// <summary>
        /// Works like the Find methods for strings, giving None rather than null when the key is
        /// absent.
        /// </summary>
        public static Maybe<string> GetAsStringOpt(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var value))
            {
                return Maybe<string>.None;
            }

            return Maybe<string>.Some(value.AsString());
        }
        
        public static Maybe<bool> FindAsBool(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out BundleValue value))
            {
                return Maybe<bool>.None;
            }

            return Maybe<bool>.Some(value.AsBool());
        }

        public static Maybe<T> FindAsEnum<T>(this IBundleValueProvider bundle, BundleKey key) where T : Enum
        {
            if (!bundle.TryGet(key, out BundleValue value))
            {
                return Maybe<T>.None;
            }

            // Uses AsEnum from BundleValueCompanion, so both member names in any case and ints are
            // accepted.
            return Maybe<T>.Some(value.AsEnum<T>());
        }

        public static Maybe<DateTime> FindAsDateTime(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out BundleValue value))
            {
                return Maybe<DateTime>.None;
            }

            return Maybe.Some(value.AsDateTime());
        }

        public static Maybe<int> FindAsInt(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var value))
            {
                return Maybe<int>.None;
            }

            return Maybe.Some(value.AsInt());
        }

        public static Maybe<float> FindAsFloat(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var value))
            {
                return Maybe<float>.None;
            }

            // The value is read as a double and narrowed to float, so any precision beyond float
            // is dropped.
            return Maybe.Some((float) value.AsDouble());
        }

        public static Maybe<Faction> FindAsFaction(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out BundleValue value))
            {
                return Maybe<Faction>.None;
            }

            // AsFaction reads the value as a string and passes it to Faction.ValueOf.
            return Maybe.Some(value.AsFaction());
        }

        public static Maybe<TimeSpan> FindAsTimeSpan(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var value))
            {
                return Maybe<TimeSpan>.None;
            }

            return Maybe<TimeSpan>.Some(value.AsTimeSpan());
        }
    }
}
