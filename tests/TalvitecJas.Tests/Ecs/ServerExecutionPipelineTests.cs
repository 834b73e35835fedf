/*
 * Checks that a system which sets Break stops the server pipeline's tick at that point, and that
 * the flag no longer holds on the next tick.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Xunit;

namespace TalvitecJas.Tests.Ecs
{
    public class ServerExecutionPipelineTests
    {
        /// <summary>Records its runs; breaks the tick on its first run only.</summary>
        private sealed class BreakOnceSystem : IBreakSystem
        {
            private readonly List<string> _runs;
            public BreakOnceSystem(List<string> runs) => _runs = runs;
            public bool Break { get; set; }

            public void Execute()
            {
                _runs.Add("breaker");
                // The breaker runs first and logs before this check, so a count of 1 means its
                // first run; nothing here resets the property, so only the pipeline can clear it.
                if (_runs.Count == 1) Break = true;
            }
        }

        private sealed class RecordSystem : Entitas.IExecuteSystem
        {
            private readonly List<string> _runs;
            public RecordSystem(List<string> runs) => _runs = runs;
            public void Execute() => _runs.Add("next");
        }

        [Fact]
        public void BreakSkipsTheRestOfThatTickAndIsClearedForTheNext()
        {
            var runs = new List<string>();
            var pipeline = new ServerExecutionPipeline(new Contexts());
            pipeline.Add(new BreakOnceSystem(runs));
            pipeline.Add(new RecordSystem(runs));

            pipeline.Execute();
            pipeline.Execute();

            // On tick one the breaker logs and breaks, so next is skipped. On tick two the break
            // has been cleared, the breaker logs again without breaking, and next runs.
            Assert.Equal(new[] {"breaker", "breaker", "next"}, runs);
        }
    }
}
