/*
 * A go-to-battle step that checks for rented items. It lets the sequence go on when the player has
 * an active subscription, or has no rented items in drop teams for the faction currently shown.
 * Otherwise it switches the lobby state machine to the hangar rebuild state and aborts the
 * sequence.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.View.Hangar;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public sealed class GoToBattleStepCheckLockedRentedContent : IGoToBattleStep
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly FactionViewService _factionViewService;
        [Inject] private readonly LobbyFsm _lobbyFsm;
        
        public void Initialize()
        {
        }

        public GoToBattleStepResult Execute()
        {
            if (_playerManager.HasActiveSubscription())
            {
                return GoToBattleStepResult.Continue;
            }

            // Only the faction selected in the view is tested, so rented items in other factions'
            // teams do not block.
            if (_playerManager.HasRentedItemsInDropTeams(faction => faction == _factionViewService.CurrentFaction.Value))
            {
                // The state change is requested before Abort is returned, and the executor stops
                // without calling its finish callback.
                _lobbyFsm.ToState<HangarRebuildState>();
                return GoToBattleStepResult.Abort;
            }
            
            return GoToBattleStepResult.Continue;
        }

        public void Dispose()
        {
        }
    }
}
