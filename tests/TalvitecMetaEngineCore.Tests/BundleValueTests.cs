/*
 * Checks BundleValue's numeric handling. Out-of-range and NaN doubles do not read as int or long,
 * whole numbers and fractional doubles are unequal in both directions, and equal numbers stored as
 * different types hash as the same set key.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecMetaEngineCore.Tests
{
    public class BundleValueTests
    {
        [Fact]
        public void DoublePastIntRangeDoesNotReadAsInt()
        {
            // 3e9 is above int.MaxValue (2,147,483,647), so neither TryGetAsInt nor AsInt can
            // return it.
            BundleValue value = 3e9;

            Assert.False(value.TryGetAsInt(out _));
            Assert.Throws<BadUnderlyingTypeException>(() => value.AsInt());
        }

        [Fact]
        public void NaNDoesNotReadAsLong()
        {
            BundleValue value = double.NaN;

            Assert.False(value.TryGetAsLong(out _));
        }

        [Fact]
        public void WholeNumberDoesNotEqualADoubleWithAFraction()
        {
            BundleValue whole = 2, wholeLong = 2L, fraction = 2.9;

            Assert.False(whole.Equals(fraction));
            Assert.False(wholeLong.Equals(fraction));
            Assert.False(fraction.Equals(whole));
        }

        [Fact]
        public void EqualNumbersFindEachOtherAsKeys()
        {
            // The key 3.0 is stored as a double and -1L as a long. Both are looked up by int
            // values, so hashing must agree across stored types.
            var keys = new HashSet<BundleValue> { 3.0, -1L };

            Assert.True(keys.Contains(3));
            Assert.True(keys.Contains(-1));
        }
    }
}
