/*
 * Calls the client warm-up service's finish hook when the game enters the Battle state. The
 * collector gathers events entities that gain EnterGameState, and Filter keeps only those whose
 * state is Battle.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class ClientFinishWarmUpSystem : ReactiveSystem<EventsEntity>
    {
        private readonly IClientWarmUpService _warmUpService;

        public ClientFinishWarmUpSystem(Contexts contexts, IClientWarmUpService warmUpService) : base(
            contexts.events)
        {
            _warmUpService = warmUpService;
        }

        protected override ICollector<EventsEntity> GetTrigger(IContext<EventsEntity> context)
        {
            return context.CreateCollector(EventsMatcher.EnterGameState);
        }

        protected override bool Filter(EventsEntity entity)
        {
            return entity.hasEnterGameState && entity.enterGameState.state == GameStates.Battle;
        }

        /// <summary>
        /// Runs once per collected batch, so several Battle entries in the same frame still call
        /// FinishWarmUp only once.
        /// </summary>
        protected override void Execute(List<EventsEntity> entities)
        {
            _warmUpService.FinishWarmUp();
        }
    }
}
