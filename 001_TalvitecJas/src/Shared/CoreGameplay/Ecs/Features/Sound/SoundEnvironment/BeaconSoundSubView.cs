/*
 * Turns a beacon's server-side state into sound events on the client entity that carries this
 * sub-view, checked once per execute. On the first execute the code only resolves the beacon id
 * from a BeaconUnityView in its parents. On later executes it looks up the server entity for that
 * id and the local player's team, then compares the beacon state with cached values. Sound events
 * fire only on changes: capture begin or finish when an invader appears or disappears, a progress
 * value when the signed points move, and an owner-change event that tells the player's own team
 * apart from the enemy.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Client.CoreGameplay.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundEnvironment
{
    public class BeaconSoundSubView : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute
    {
        /// <summary>
        /// Zero means the id has not been resolved yet; OnExecute uses it as that sentinel.
        /// </summary>
        private uint _beaconId;
        private Contexts _contexts;
        private ClientEntity _entity;
        /// <summary>
        /// Starts as Team.None, so the first owner seen afterwards triggers a captured event.
        /// </summary>
        private Team _lastTeam;
        private bool _isCapturing;
        private float _lastPoints;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
            _lastTeam = Team.None;
        }

        public void OnExecute(float deltaTime)
        {
            if (_beaconId == 0)
            {
                var beaconUnityView = GetComponentInParent<BeaconUnityView>();
                _beaconId = beaconUnityView.beaconId;
                // Returns right after resolving the id, so no sound events are sent on that first
                // frame.
                return;
            }

            var server = _contexts.server;
            var serverEntity = server.GetEntityWithBeacon(_beaconId);
            // If the beacon entity or its state is not present yet, the frame is skipped and every
            // cached value stays as it was.
            if (serverEntity == null || !serverEntity.hasBeaconState)
            {
                return;
            }

            var playerTeam = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id)
                .team.value;

            var beaconState = serverEntity.beaconState;

            UpdateInvaders(beaconState);
            UpdateProgress(beaconState, playerTeam);
            CheckTeamChanged(beaconState, playerTeam);
        }

        private void UpdateProgress(BeaconStateComponent beaconState, Team playerTeam)
        {
            // A Team.A player receives the points unchanged; any other team receives them negated.
            // For example, 30 points become -30 for a Team.B player, so the sent value is relative
            // to the local player.
            var absProgress = playerTeam == Team.A ? 1 : -1;
            var points = beaconState.points * absProgress;

            // Approximately suppresses resends caused by float noise. Because _lastPoints starts
            // at 0, an initial value of zero sends nothing.
            if (Mathf.Approximately(points, _lastPoints))
            {
                return;
            }

            _lastPoints = points;

            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.BeaconCaptureProgress, points);
        }

        private void UpdateInvaders(BeaconStateComponent beaconState)
        {
            // Only whether an invader exists matters here; which invader it is gets discarded.
            if (!beaconState.invader.TryGet(out var _))
            {
                if (_isCapturing)
                {
                    _isCapturing = false;
                    SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.BeaconCapturingFinish);
                }

                return;
            }

            if (_isCapturing)
            {
                return;
            }

            _isCapturing = true;

            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.BeaconCapturingBegin);
        }

        private void CheckTeamChanged(BeaconStateComponent beaconState, Team playerTeam)
        {
            // With no owner, _lastTeam is kept. Losing ownership therefore sends nothing, and a
            // later recapture by the previous owner does not fire again either.
            if (!beaconState.owner.TryGet(out var team))
            {
                return;
            }

            if (team == _lastTeam)
            {
                return;
            }

            _lastTeam = team;

            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity,
                playerTeam == team ? SoundEvents.BeaconCapturedByOurTeam : SoundEvents.BeaconCapturedByEnemyTeam
            );
        }
    }
}
