/*
 * Contract for a stepped coroutine: callers advance it with Update, may Stop it and listen on
 * OnComplete, and the pausable subtype adds Pause and Resume.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem
{
    using System;

    public interface ICoroutineProcessor
    {
        event Action<ICoroutineProcessor> OnComplete;

        bool IsCompleted { get; }

        void Update();

        void Stop();
    }

    public interface ICoroutineProcessorPausable : ICoroutineProcessor
    {
        void Pause();

        void Resume();
    }
}
