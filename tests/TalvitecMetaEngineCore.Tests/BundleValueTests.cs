using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecMetaEngineCore.Tests
{
    public class BundleValueTests
    {
        [Fact]
        public void DoublePastIntRangeDoesNotReadAsInt()
        {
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
    }
}
