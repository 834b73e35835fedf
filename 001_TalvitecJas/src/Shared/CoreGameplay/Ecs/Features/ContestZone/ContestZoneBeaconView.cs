/*
 * Drives a float parameter on a beacon's Animator from the contest zone score, as seen from the
 * local player's side. Embed caches the parameter hash and registers this view as the handler of a
 * new client process entity; Detach destroys that entity and drops the contexts. Handle always
 * returns Continue, so the process lives until Detach. It only touches the Animator once the
 * server state has a zone state, a game with game time, a local player with a team, and the zone
 * is in Contest.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    public class ContestZoneBeaconView : MonoBehaviour, ISceneSubView, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.ContestZoneBeaconView");

        /// <summary>
        /// Animator values: -1 when the local player's team leads, 0 when no team leads, 1 when the
        /// opposing team leads.
        /// </summary>
        private const float OwnedByAllyTeam = -1f;
        private const float OwnedByNoOne = 0f;
        private const float OwnedByEnemyTeam = 1f;

        private Contexts _contexts;
        private ClientEntity _processEntity;

        [SerializeField] private Animator _animator;
        [SerializeField] private string _paramName;
        private int _paramHash;

        public void Embed(Contexts contexts)
        {
            // The hash is computed once here, so _paramName must be set before Embed; renaming it
            // afterwards has no effect.
            _paramHash = Animator.StringToHash(_paramName);
            _contexts = contexts;
            _processEntity = _contexts.client.CreateEntity();
            _processEntity.AddProcess(ProcessName, this);
        }

        public void Detach()
        {
            _processEntity.Destroy();
            _processEntity = null;
            _contexts = null;
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            if (!_contexts.server.hasContestZoneState || !_contexts.server.hasGame ||
                !_contexts.server.gameEntity.hasGameTime)
            {
                return ProcessState.Continue;
            }

            var playerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (!playerEntity.hasTeam)
            {
                return ProcessState.Continue;
            }

            Team playerTeam = playerEntity.team.value;
            // Outside Contest the parameter is not reset, so the beacon keeps whatever value was
            // last written.
            if (_contexts.server.contestZoneState.State != ContestZoneStateComponent.ZoneState.Contest)
            {
                return ProcessState.Continue;
            }

            ContestZoneScoreComponent contestZoneScore = _contexts.server.contestZoneStateEntity.contestZoneScore;

            float value = OwnedByNoOne;
            // GetWinningTeam returns Team.None when neither team has a positive score, which
            // leaves value at OwnedByNoOne.
            Team winningTeam = contestZoneScore.GetWinningTeam();
            if (winningTeam == playerTeam)
            {
                value = OwnedByAllyTeam;
            } 
            else if (winningTeam == TeamUtils.GetEnemyTeam(playerTeam))
            {
                value = OwnedByEnemyTeam;
            }

            _animator.SetFloat(_paramHash, value);
            return ProcessState.Continue;
        }
    }
}
