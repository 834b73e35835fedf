/*
 * Confirms server activation requests each frame. Each request is checked against the request
 * history, the activation restriction and the cooldown. It may then put the ability on cooldown
 * and copy activation parameters over from the replicated client entity. Finally it updates the
 * activation counters and times and either toggles the ability or fires a one-shot activation. The
 * request history is written before any check, so each request number is used at most once whether
 * it is accepted or not.
 */
using System;
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    public class ServerConfirmActivationSystem :
        IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerConfirmActivationSystem>();

        private readonly Contexts                  _contexts;
        private readonly ITimeService              _timeService;
        private readonly IGroup<ServerEntity>      _activationTargets;
        private readonly float                     _confirmationTimeout;

        public ServerConfirmActivationSystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _activationTargets = contexts.server.GetGroup(ServerMatcher.ActivationRequest);
        }

        public void Execute()
        {
            if (_activationTargets.count == 0)
            {
                return;
            }
            // Sampled once, so every request handled in this frame gets the same activation time.
            var nowSeconds = _timeService.TimeSinceStart;
            foreach (var activationTarget in _activationTargets)
            {
                var request = activationTarget.activationRequest;

                // ignore requests that we've already processed
                // in practice this should never happen, but lets double check it
                if (activationTarget.hasActivationRequestsHistory &&
                    activationTarget.activationRequestsHistory.lastRequestNumber >= request.requestNumber)
                {
                    continue;
                }
                // Recorded before the restriction and cooldown checks, so a rejected request still
                // uses up its number. With a last number of 5, another 5 is ignored, and a 6 is
                // recorded even if it is then refused.
                activationTarget.ReplaceActivationRequestsHistory(request.requestNumber);

                // The restriction logic sees the whole context, so it can refuse based on other
                // entities.
                if (activationTarget.hasActivationRestriction &&
                    activationTarget.activationRestriction.logic.IsRestricted(_contexts, activationTarget))
                {
                    continue;
                }

                if (activationTarget.IsRestrictedWithCooldown())
                {
                    continue;
                }

                var abilityId = activationTarget.entityIdentity.value;

                // Abilities marked for manual cooldown are left alone here. All others go on
                // cooldown as soon as the request passes, and for toggles this includes a
                // deactivation.
                if (!activationTarget.isManualCooldown)
                {
                    activationTarget.PutOnCooldown();
                }

                // A non-zero value is a client-context component index. The client entity with the
                // same replication id supplies the parameter values; zero means no parameters.
                if (request.activationParameters != 0U)
                {
                    IReplicationComponent activationParams =
                        (IReplicationComponent)_contexts
                            .client
                            .GetEntityWithReplicationId(activationTarget.replicationId.Value)
                            .GetComponent((int)request.activationParameters);

                    Type type = activationParams.GetType();
                    // Client and server contexts number their components separately, so the server
                    // index is looked up by type.
                    int index = ServerComponentsIndex.GetIndexOf(type);
                    IReplicationComponent replicationComponent;
                    // An existing parameter component is reused and overwritten, so values from an
                    // earlier activation are replaced rather than added again.
                    if (activationTarget.HasComponent(index))
                    {
                        replicationComponent = (IReplicationComponent)activationTarget.GetComponent(index);
                    }
                    else
                    {
                        replicationComponent = (IReplicationComponent)activationTarget.CreateComponent(index, type);
                        activationTarget.AddComponent(index, replicationComponent);
                    }
                    activationParams.CopyTo(replicationComponent);
                }

                // The static initializer sets the activation and deactivation counters and times
                // to zero on the component it is given.
                ActivationComponent activationComponent = activationTarget.GetOrAdd<ActivationComponent>(
                    static cmp =>
                    {
                        cmp.activationNumber.value = 0;
                        cmp.activationTime.value = 0;
                        cmp.deactivationNumber.value = 0;
                        cmp.deactivationTime.value = 0;
                    });

                bool isActiveState;
                // A toggle flips its active state. For example, an inactive toggle with activation
                // number 3 becomes active with number 4, and ActivatedInThisFrame is set to 4.
                if (activationTarget.IsToggleActivation())
                {
                    isActiveState = !activationTarget.isActive;
                    if (isActiveState)
                    {
                        activationComponent.activationNumber.value++;
                        activationComponent.activationTime.value = nowSeconds;
                        activationTarget.isActive = true;
                        activationTarget.ReplaceActivatedInThisFrame(activationComponent.activationNumber.value);
                        ActivatedEventCompanion.RaiseActivated(_contexts, abilityId);
                    }
                    else
                    {
                        activationComponent.deactivationNumber.value++;
                        activationComponent.deactivationTime.value = nowSeconds;
                        // Deactivation counts separately: it increases the deactivation number and
                        // time and leaves the activation number unchanged.
                        activationTarget.Deactivate(DeactivationReason.Manual);
                    }
                }
                else
                {
                    // Non-toggle activations are always treated as activations, for logging and
                    // for the counters.
                    isActiveState = true;
                    activationComponent.activationNumber.value++;
                    activationComponent.activationTime.value = nowSeconds;
                    // Only abilities that have an activation restriction are marked active here.
                    // Others are marked only through ActivatedInThisFrame and the activated event.
                    if (activationTarget.hasActivationRestriction)
                    {
                        activationTarget.isActive = true;
                    }
                    activationTarget.ReplaceActivatedInThisFrame(activationComponent.activationNumber.value);
                    ActivatedEventCompanion.RaiseActivated(_contexts, abilityId);
                }

                // Guarded so the long interpolated message is built only when debug logging is on.
                if (Log.IsDebugEnabled())
                {
                    Log.Debug(
                        $"{(isActiveState ? "Activate" : "Deactivate")} ability " +
                        $"(game_id={_contexts.server.game.id.Value}," +
                        $"ability_id={abilityId.Value}," +
                        $"ability_owner_id={activationTarget.ownerId.Value}," +
                        $"ability_parent_entity_id={activationTarget.parent.Value}," +
                        $"ability_activation_number={activationComponent.activationNumber.value}," +
                        $"ability_deactivation_number={activationComponent.deactivationNumber.value})"
                    );
                }
            }
        }
    }
}
