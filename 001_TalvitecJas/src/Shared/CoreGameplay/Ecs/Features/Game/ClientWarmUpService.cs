/*
 * Relays warm-up updates to subscribers through two events; each method only raises its event, and
 * does nothing when no handler is attached.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class ClientWarmUpService : IClientWarmUpService
    {
        public event Action<float> OnUpdateWarmUpTime;
        public event Action OnFinishWarmUp;

        public void FinishWarmUp()
        {
            OnFinishWarmUp?.Invoke();
        }

        public void UpdateWarmUpTime(float seconds)
        {
            OnUpdateWarmUpTime?.Invoke(seconds);
        }
    }
}
