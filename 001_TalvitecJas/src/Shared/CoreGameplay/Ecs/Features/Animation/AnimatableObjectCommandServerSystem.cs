/*
 * Applies animator state changes that clients request for server entities. Handle finds the target
 * by scene object id, or by entity id when no object id is set, and checks that it has an animator
 * state view controller. For targets found by entity id, it also requires the sending player's
 * actor to control the entity. It then sets the requested state, stamped with the time service's
 * time since start, so replication can order it. Lookup or component failures are logged and the
 * message is dropped.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation
{
    public class AnimatableObjectCommandServerSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, AnimatableObjectCommand>
    {
        private readonly ITimeService _timeService;
        private readonly Contexts     _contexts;

        public AnimatableObjectCommandServerSystem(Contexts contexts, ITimeService timeService) : base(contexts)
        {
            _contexts    = contexts;
            _timeService = timeService;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, AnimatableObjectCommand message)
        {
            if (!TryGetEntity(message, _contexts.server, out ServerEntity serverEntity))
            {
                Log.Error(
                    $"Failed to find entity for AnimatableObjectCommand with ObjectId {message.ObjectId} or EntityId {message.EntityId}");
                return;
            }

            // The log text names AnimatorStateViewComponent, but the check is on the
            // animatorStateViewController component.
            if (!serverEntity.hasAnimatorStateViewController)
            {
                Log.Error(
                    $"Entity is missing {typeof(AnimatorStateViewComponent)} component. ObjectId {message.ObjectId} or EntityId {message.EntityId}");
                return;
            }

            // An entity named by its id, not a scene object, takes the state only from the player
            // who controls it.
            if (!message.ObjectId.HasValue && !serverEntity.ControlledBy(_contexts.GetPlayerActor(playerId).GetActorId()))
            {
                return;
            }

            serverEntity.animatorStateViewController.SetNewState(message.State, _timeService.TimeSinceStart);
        }

        private bool TryGetEntity(AnimatableObjectCommand message, ServerContext serverContext,
                                  out ServerEntity       entity)
        {
            // ObjectId takes precedence: when both ids are set, EntityId is ignored, and the
            // ownership check in Handle is skipped.
            if (message.ObjectId.HasValue)
            {
                entity = FindObject(message.ObjectId.GetOrElse(""));
                
                return entity != null;
            }

            if (message.EntityId.HasValue)
            {
                entity = serverContext.GetEntityWithEntityIdentity(CcgEntityId.ValueOf(message.EntityId.GetOrElse(0)));
                return entity != null;
            }

            // With neither id present, the lookup fails, and Handle logs an error instead of
            // throwing.
            entity = null;
            return false;
        }

        private ServerEntity FindObject(string objectId)
        {
            // If several entities share one object id, the first one enumerated wins. If none
            // match, the result is null.
            return _contexts.server.GetEntitiesWithAnimatableObject(objectId).FirstOrDefault();
        }
    }
}
