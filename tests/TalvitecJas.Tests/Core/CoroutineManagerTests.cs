/*
 * Drives the coroutine manager with a manual time provider, so each _time.Update call is exactly
 * one scheduling step and the tests can trace the order of work frame by frame. They cover nested
 * enumerators, waits in seconds, stopping from outside and from inside a coroutine, and an
 * unsupported yield reaching the error handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions;
using Xunit;

namespace TalvitecJas.Tests.Core
{
    [Collection("Unity engine state")]
    public class CoroutineManagerTests
    {
        private readonly TimeProviderManual _time = new TimeProviderManual();
        private readonly CoroutineManager _manager = new CoroutineManager();
        private readonly List<string> _log = new List<string>();

        public CoroutineManagerTests()
        {
            // Set before any coroutine starts, so every step after the first happens only inside
            // an explicit Update.
            _manager.TimeProvider = _time;
        }

        [Fact]
        public void RunsNestedStepsInOrderThenWaitsItsSeconds()
        {
            var processor = _manager.StartCoroutine(Outer());
            // StartCoroutine runs the first step at once: Outer logs, then the Inner enumerator it
            // yields runs in the same step up to its own yield.
            Assert.Equal(new[] { "outer 1", "inner 1" }, _log);

            _time.Update(0.1f);
            // One update resumes Inner to its end and hands control back to Outer in the same
            // step, which then logs and starts its 0.5 s wait.
            Assert.Equal(new[] { "outer 1", "inner 1", "inner 2", "outer 2" }, _log);

            _time.Update(0.25f);
            // Only 0.25 s of the 0.5 s wait has passed.
            Assert.False(processor.IsCompleted);
            _time.Update(0.25f);
            // The second 0.25 s completes the half second, so the last step runs and the processor
            // completes.
            Assert.Equal("outer 3", _log[^1]);
            Assert.True(processor.IsCompleted);
        }

        [Fact]
        public void StoppedCoroutineDoesNotGoOn()
        {
            var processor = _manager.StartCoroutine(Forever());
            _time.Update(0.1f);
            processor.Stop();
            _time.Update(0.1f);

            // StartCoroutine logs the first tick and the first update logs the second; after Stop
            // the second update logs nothing, and a stopped coroutine does not count as completed.
            Assert.Equal(2, _log.Count);
            Assert.False(processor.IsCompleted);
        }

        [Fact]
        public void CoroutineStoppingItselfInItsLastStepEndsWithoutError()
        {
            Exception caught = null;
            ICoroutineProcessor processor = null;
            // processor is still null while StartCoroutine runs the first step, which does no harm
            // because the lambda is only called on the next update, after the assignment.
            processor = _manager.StartCoroutine(StopsItself(() => processor.Stop()), (_, e) => caught = e);
            _time.Update(0.1f);

            Assert.Null(caught);
            // Stopping from within the final step raises nothing for the handler, and the stop
            // leaves IsCompleted false even though the enumerator also reached its end.
            Assert.False(processor.IsCompleted);
        }

        [Fact]
        public void FailureEndsCoroutineAndReachesHandler()
        {
            Exception caught = null;
            var processor = _manager.StartCoroutine(YieldsUnityWait(), (_, e) => caught = e);

            // No update is needed: the bad yield is met during the first step inside
            // StartCoroutine, and the failure ends the coroutine as completed.
            Assert.IsType<UnityYieldInstructionNotSupportedException>(caught);
            Assert.True(processor.IsCompleted);
        }

        private IEnumerator Outer()
        {
            _log.Add("outer 1");
            yield return Inner();
            _log.Add("outer 2");
            yield return new CoroutineSystemWaitForSeconds(0.5);
            _log.Add("outer 3");
        }

        private static IEnumerator StopsItself(Action stop)
        {
            yield return null;
            stop();
        }

        private IEnumerator Inner()
        {
            _log.Add("inner 1");
            yield return null;
            _log.Add("inner 2");
        }

        /// <summary>Runs on, a step a frame, until stopped (at most 100 steps, so a fault fails rather than hangs).</summary>
        private IEnumerator Forever()
        {
            for (var i = 0; i < 100; i++)
            {
                _log.Add("tick");
                yield return null;
            }
        }

        private static IEnumerator YieldsUnityWait()
        {
            yield return new UnityEngine.WaitForSeconds(1f);
        }
    }
}
