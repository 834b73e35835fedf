/*
 * Serves pending Hank init requests each frame. When the client ability already exists, the server
 * entity's Hank component is copied onto it and the request is destroyed. Requests whose client
 * ability is not there yet stay in the group and are retried next frame.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class ClientHankAbilityInitSystem : IExecuteSystem {
		readonly Contexts _contexts;
		readonly IGroup<ClientEntity> _requests;
		/// <summary>
		/// Reused between frames. Destruction is deferred so the request group is not changed while
		/// it is being iterated.
		/// </summary>
		readonly List<ClientEntity> _entitiesToDestroy;

		public ClientHankAbilityInitSystem(Contexts contexts) {
			_contexts = contexts;
			_requests = contexts.client.GetGroup(ClientMatcher.ClientHankAbilityInitRequest);
			_entitiesToDestroy = new List<ClientEntity>();
		}
		
		public void Execute() {
			if (_requests.count == 0)
				return;
			var clientContext = _contexts.client;
			var serverContext = _contexts.server;
			foreach (var request in _requests) {
				var abilityEntityId = request.clientHankAbilityInitRequest.abilityEntityId;
				var serverAbility = serverContext.GetEntityWithEntityIdentity(abilityEntityId);
				var clientAbility = clientContext.GetEntityWithEntityIdentity(abilityEntityId);
				if (clientAbility != null) {
					_entitiesToDestroy.Add(request);
					// Expects the server entity with the same identity to exist and to carry the
					// Hank component.
					serverAbility.hankAbility.CopyTo(clientAbility);
				}
			}
			foreach (var entity in _entitiesToDestroy) {
				entity.Destroy();
			}
			_entitiesToDestroy.Clear();
		}
	}
}
