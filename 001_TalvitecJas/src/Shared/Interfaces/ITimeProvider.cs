using System;

namespace Talvitec.Jas.Shared.Interfaces
{
    /// <summary>
    /// A ticking clock: subscribers are called with the delta of each tick, and Time is the sum of
    /// the deltas so far.
    /// </summary>
    public interface ITimeProvider
    {
        float DeltaTime { get; }

        float Time { get; }

        void Subscribe(Action<float> handler);

        void UnSubscribe(Action<float> handler);
    }
}
