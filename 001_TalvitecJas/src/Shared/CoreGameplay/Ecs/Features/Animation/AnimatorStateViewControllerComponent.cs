/*
 * Replicates an animator state command from server to client and applies it to the client's
 * animator view. SetNewState stores the state hash and its start time and increments commandIdx.
 * ClientAnimatorViewSystem applies a command only when that counter differs from the view's last
 * applied index, so each command plays once even when the same hash is sent twice.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation
{
	[Server]
	[Client]
	public class AnimatorStateViewControllerComponent: AutoReplicationBase
	{
		public IntField stateHash;
		public FloatField setTime;
		public UintField commandIdx;

		public AnimatorStateViewControllerComponent()
		{
			stateHash = Int();
			setTime = Float();
			commandIdx = Uint();
		}

		public void SetNewState(int newStateHash, float currentTime)
		{
			stateHash.value = newStateHash;
			setTime.value = currentTime;
			commandIdx.value++;
		}
	}

	public class ClientAnimatorViewSystem : IExecuteSystem
	{
		private readonly IGroup<ServerEntity> _entities;
		private readonly Contexts _contexts;
		private readonly ITimeService _timeService;

		public ClientAnimatorViewSystem(Contexts contexts, ITimeService timeService)
		{
			_timeService = timeService;
			_contexts = contexts;
			_entities = contexts.server.GetGroup(ServerMatcher.AllOf(
				ServerMatcher.AnimatorStateViewController,
				ServerMatcher.EntityIdentity
			));

		}

		public void Execute()
		{
			// The view receives the time elapsed since the state was set: a state set at 10.0 and
			// seen at 10.25 starts 0.25 seconds in.
			foreach (var server in _entities)
			{
				var controller = server.animatorStateViewController;
				var client = _contexts.client.GetEntityWithEntityIdentity(server.entityIdentity.value);
				if (client.hasAnimatorStateView)
				{
					var animState = client.animatorStateView;
					if (animState.lastAppliedCommandIdx != controller.commandIdx.value)
					{
						animState.view.SetState(controller.stateHash.value, _timeService.TimeSinceStart - controller.setTime.value);
						animState.lastAppliedCommandIdx = controller.commandIdx.value;
					}
				}
			}
		}
	}

	public class EmbeddableAnimatorStateView : AnimatorStateView, IViewControllerPart
	{
		public void EmbedToEntity(Contexts contexts, ClientEntity entity)
		{
			// Starting lastAppliedCommandIdx at 0 means a controller whose counter is still 0 is
			// treated as already applied.
			entity.AddAnimatorStateView(this, 0u);
		}

		public void DetachFromEntity(ClientEntity entity)
		{
			entity.RemoveAnimatorStateView();
		}
	}
}
