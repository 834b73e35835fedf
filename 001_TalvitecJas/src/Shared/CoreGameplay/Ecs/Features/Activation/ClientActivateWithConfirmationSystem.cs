/*
 * Turns server activation state on the client into per-frame activated and deactivated flags, and
 * expires requests that the server has not answered. Each server-context entity that has
 * ActivationComponent is paired, by entity identity, with a client entity. Changed counters are
 * compared against that client entity's confirmation record. Execute confirms first and times out
 * second, so a request answered in this frame is removed before its timeout is ticked.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using System.Collections.Generic;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Shared.Logging;
    using Talvitec.Jas.Shared.Utils;
    using Entitas;
    using UnityEngine;

    /// <summary>
    /// Использует реплицированный компонент с подтверждением от сервера
    /// </summary>
    public class ClientActivateWithConfirmationSystem : IExecuteSystem
	{
		private readonly Contexts      _contexts;
		private readonly ITimeService  _timeService;
		
		/// <summary>
		/// Server-context entities that have ActivationComponent. Each one whose identity has no
		/// client entity is skipped.
		/// </summary>
		private readonly IGroup<ServerEntity> _activatable;
        private readonly IGroup<ClientEntity> _requests;

		private static readonly ILog Log = LogManager.CreateLog<ClientActivateWithConfirmationSystem>();
        /// <summary>
        /// Reusable buffer, used because removing a request takes the entity out of the group being
        /// iterated.
        /// </summary>
        private readonly List<ClientEntity> _requestsIter = new List<ClientEntity>();

        public ClientActivateWithConfirmationSystem(Contexts contexts, ITimeService timeService)
		{
			_contexts                             = contexts;
			_timeService                          = timeService;
			_activatable                          = contexts.server.GetGroup(ServerMatcher.Activation);
			_requests = contexts.client.GetGroup(ClientMatcher.ActivationRequest);
		}

		public void Execute()
		{
			// Проходимся по всему, что есть на сервере
			ConfirmActivations();
			RemoveObsoleteRequests();
		}

        private void ConfirmActivations()
        {
            var clientContext = this._contexts.client;
            foreach (var localEntity in _activatable)
            {
                var entityId = localEntity.entityIdentity.value;
                var linkedEntity = clientContext.GetEntityWithEntityIdentity(entityId);
                if (linkedEntity == null)
                {
                    continue;
                }

                var activationComponent = localEntity.activation;
                // When an entity is first seen, its confirmations start at 0/0. Any nonzero server
                // counter therefore raises a flag on that first pass.
                var confirms = linkedEntity.GetOrAdd<ActivationConfirmsComponent>(cmp =>
                {
                    cmp.activation = 0;
                    cmp.deactivation = 0;
                });

                // Neither counter has moved since the last pass, so there is nothing to report.
                if (activationComponent.activationNumber.value == confirms.activation &&
                    activationComponent.deactivationNumber.value == confirms.deactivation)
                {
                    continue;
                }

                // If both counters moved, the later of activationTime and deactivationTime
                // decides. If only one moved, the result is activated only when the activation
                // counter moved. Example: confirmed 3/2, server 4/3, activationTime 10.5 >
                // deactivationTime 10.2 → activated.
                var wasActivated =
                    activationComponent.activationNumber.value != confirms.activation &&
                    activationComponent.deactivationNumber.value != confirms.deactivation
                        ? activationComponent.activationTime.value >
                          activationComponent.deactivationTime.value
                        : activationComponent.activationNumber.value != confirms.activation;

                if (wasActivated)
                {
                    // The two per-frame flags are kept mutually exclusive: raising one removes the
                    // other.
                    if (linkedEntity.hasDeactivatedInThisFrame)
                    {
                        linkedEntity.RemoveDeactivatedInThisFrame();
                    }

                    linkedEntity.ReplaceActivatedInThisFrame(activationComponent.activationNumber.value);
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug($"Ability was activated " + clientContext.DumpSignificantEntity(
                                      linkedEntity, $"activation_number={activationComponent.activationNumber.value}"));
                    }
                }
                else
                {
                    if (linkedEntity.hasActivatedInThisFrame)
                    {
                        linkedEntity.RemoveActivatedInThisFrame();
                    }

                    linkedEntity.ReplaceDeactivatedInThisFrame(localEntity.lastDeactivationReason.value);
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug($"Ability was deactivated " + clientContext.DumpSignificantEntity(
                                      linkedEntity, $"deactivation_number={activationComponent.deactivationNumber.value}",
                                      $"deactivation_reason={localEntity.lastDeactivationReason.value}"));
                    }
                }

                // Storing the counters makes later passes skip this entity until the server
                // changes one of them. The request is dropped because the server has now answered.
                confirms.activation = activationComponent.activationNumber.value;
                confirms.deactivation = activationComponent.deactivationNumber.value;
                RemoveActivationRequest(linkedEntity);
            }
        }

        private void RemoveObsoleteRequests()
        {
            var clientContext = this._contexts.client;
            var deltaTime = this._timeService.TimeSinceLastFrameSeconds;
            // Iterated through the reusable buffer so that requests can be removed inside the
            // loop.
            foreach (var requestEntity in _requests.IterateOver(_requestsIter, true))
            {
                // Example: 0.5 s left with a 0.2 s frame stores 0.3. With 0.1 s left, the result
                // is -0.1 and the request is removed.
                var timeout = requestEntity.activationRequestTimeout.value - deltaTime;
                if (timeout <= 0)
                {
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug("Activation request was removed by timeout " + clientContext.DumpSignificantEntity(
                                      requestEntity,
                                      $"request_number={requestEntity.activationRequest.requestNumber}"));
                    }

                    RemoveActivationRequest(requestEntity);
                }
                else
                {
                    requestEntity.activationRequestTimeout.value = timeout;
                }
            }
        }

        /// <summary>
        /// Used by both the confirmation and timeout paths. It returns early when there is no
        /// request. Otherwise it removes the component named by activationParameters (if above zero
        /// and present), then the request, then its timeout. It therefore expects every request to
        /// carry a timeout component.
        /// </summary>
        private static void RemoveActivationRequest(ClientEntity clientEntity)
        {
            var request = (ActivationRequestComponent) clientEntity.GetComponentOrNull(ClientComponentsLookup.ActivationRequest);

            if (request == null)
            {
                return;
            }

            if (request.activationParameters > 0 && clientEntity.HasComponent((int)request.activationParameters))
            {
                clientEntity.RemoveComponent((int)request.activationParameters);
            }
            
            clientEntity.RemoveActivationRequest();
            clientEntity.RemoveActivationRequestTimeout();
        }
    }
}
