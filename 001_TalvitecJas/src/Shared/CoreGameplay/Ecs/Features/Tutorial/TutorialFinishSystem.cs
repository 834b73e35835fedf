/*
 * Reactive input system that ends the tutorial match when a finish request entity appears. It
 * marks the core tutorial as completed, sends an analytics event, adds a teams-game finish for
 * Team.A to the server game entity, and switches the game state to EndBattle.
 * TutorialFinishTutorAction creates the request entity that triggers it.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    public sealed class TutorialFinishSystem : ReactiveSystem<InputEntity>
    {
        private readonly Contexts _contexts;
        private readonly ICoreTutorialController _tutorialController;
        private readonly IAnalyticsClient _analytics;

        public TutorialFinishSystem(
            Contexts contexts,
            ICoreTutorialController tutorialController,
            IAnalyticsClient analytics) : base(contexts.input)
        {
            _contexts = contexts;
            _tutorialController = tutorialController;
            _analytics = analytics;
        }

        protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
        {
            return context.CreateCollector(InputMatcher.TutorialFinishRequest);
        }

        protected override bool Filter(InputEntity entity)
        {
            // The flag is checked again because it can be cleared between collection and Execute.
            return entity.isTutorialFinishRequest;
        }

        /// <summary>
        /// The steps run once per batch, however many request entities were collected.
        /// </summary>
        protected override void Execute(List<InputEntity> entities)
        {
            _tutorialController.MarkCoreTutorialAsCompleted();
            TrackCoreTutorialCompletedForMarketing();
            // Entitas Add methods throw if the entity already has the component, so this step
            // expects no earlier finish on the game entity.
            _contexts.server.gameEntity.AddTeamsGameFinish(Team.A);
            _contexts.ChangeGameState(GameStates.EndBattle);
        }

        private void TrackCoreTutorialCompletedForMarketing()
        {
            var @event = _analytics.CreateEvent("core_tutorial_completed");
            @event.Complete();
        }
    }
}
