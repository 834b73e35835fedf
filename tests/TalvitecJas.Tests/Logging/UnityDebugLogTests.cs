/*
 * Checks that the level given to the Unity debug log factory decides which meta-engine levels its
 * logs accept: Debug is open under All, and even Error is closed under None.
 */
using Talvitec.Jas.Client.Logging;
using Talvitec.Jas.Shared.Logging;
using Xunit;
using MetaLogLevel = Talvitec.Meta.Engine.Commons.LogLevel;

namespace TalvitecJas.Tests.Logging
{
    public class UnityDebugLogTests
    {
        [Fact]
        public void LevelsTheInitializerPassesOpenOrCloseTheMetaLog()
        {
            var all = new UnityDebugLogFactory(LogLevel.All).Create("all");
            var none = new UnityDebugLogFactory(LogLevel.None).Create("none");

            Assert.True(all.IsEnabled(MetaLogLevel.Debug));
            Assert.False(none.IsEnabled(MetaLogLevel.Error));
        }
    }
}
