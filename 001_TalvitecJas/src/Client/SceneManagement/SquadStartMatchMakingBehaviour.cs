/*
 * Starts a battle for the squad whenever the squad manager reports that the squad is going to
 * matchmaking. The handler is attached in Initialize and detached in Dispose, and the squad is
 * passed on wrapped in Maybe.Some.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class SquadStartMatchMakingBehaviour : IInitializable, IDisposable
    {
        [Inject] private readonly ISquadManager _squadManager;
        [Inject] private readonly GoToMatchController _goToMatchController;

        public void Initialize()
        {
            _squadManager.OnGoToMatchMaking += OnGoToMM;
        }

        public void Dispose()
        {
            _squadManager.OnGoToMatchMaking -= OnGoToMM;
        }

        private void OnGoToMM(SquadData squad)
        {
            _goToMatchController.StartBattle(Maybe<SquadData>.Some(squad));
        }
    }
}
