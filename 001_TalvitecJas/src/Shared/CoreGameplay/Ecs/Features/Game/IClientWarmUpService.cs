/*
 * Client warm-up with a call to finish it and an event for its end.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game {
    public interface IClientWarmUpService {
        event Action OnFinishWarmUp;
        void FinishWarmUp();
    }
}
