/*
 * Checks that commands a client sends over its battle connection leave entities owned by another
 * actor unchanged. Each test calls RoomTests.StartAndSpawn to start a room and spawn the player.
 * It then adds to the server context an entity with its own id and owner 77. It sends one command
 * naming that entity, calls Service once, and asserts the entity's state is as before.
 */
using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Commons;
using TalvitecJas.Tests.Battle;
using Xunit;

namespace TalvitecJas.Tests.Ecs
{
    /// <summary>
    /// Shares the engine-state collection, so these tests never run alongside other tests that use
    /// the engine.
    /// </summary>
    [Collection("Unity engine state")]
    public class ServerCommandSenderTests
    {
        /// <summary>An entity of another player's actor in the player's first battle.</summary>
        private static async Task<(IClientToServerConnection, ServerEntity)> OthersEntity(uint entityId)
        {
            // The third value from StartAndSpawn goes unused.
            var (contexts, connection, _) = await RoomTests.StartAndSpawn();
            var entity = contexts.server.CreateEntity();
            // Each command below names its target by this identity value.
            entity.AddEntityIdentity(CcgEntityId.ValueOf(entityId));
            // Owner 77 is the actor the tests treat as another player.
            entity.AddOwnerId(CcgActorId.ValueOf(77));
            return (connection, entity);
        }

        /// <summary>The player's stop request for another player's active transport ability leaves it active.</summary>
        [Fact]
        public async Task StopRequestForAnotherPlayersTransportAbilityLeavesItActive()
        {
            var (connection, ability) = await OthersEntity(100010u);
            // Set active first, so the test can see whether the stop request turned it off.
            ability.isActive = true;
            // The activation number 1 is the same one the request carries at ActivationNumber, so
            // the two match.
            ability.AddActivation(new UintField { value = 1 }, new FloatField(), new UintField(), new FloatField());
            var request = StopTransportModeAbilityRPC.Get();
            request.EntityId = ability.entityIdentity.value.Value;
            request.ActivationNumber = 1;
            connection.SendReliable(request);
            // The test relies on this one Service call to carry the request to the server before
            // the asserts.
            connection.Service();

            Assert.True(ability.isActive);
            // Checks both that the ability is still active and that no internal deactivation
            // request was queued for later.
            Assert.False(ability.hasDeactivationInternalRequest);
        }

        /// <summary>The player's command naming another player's character leaves it vulnerable.</summary>
        [Fact]
        public async Task InvulnerableCommandForAnotherPlayersCharacterLeavesItVulnerable()
        {
            var (connection, character) = await OthersEntity(100002u);
            var command = SetInvulnerableCommand.Get();
            command.EntityId = character.entityIdentity.value.Value;
            command.IsInvulnerable = true;
            connection.SendReliable(command);
            connection.Service();

            // The entity was never made invulnerable, so false means the command changed nothing.
            Assert.False(character.isInvulnerable);
        }

        /// <summary>The player's command naming another player's entity leaves it visible.</summary>
        [Fact]
        public async Task InvisibleCommandForAnotherPlayersEntityLeavesItVisible()
        {
            var (connection, entity) = await OthersEntity(100011u);
            var command = SetInvisibleCommand.Get();
            command.EntityId = entity.entityIdentity.value.Value;
            command.IsInvisible = true;
            connection.SendReliable(command);
            connection.Service();

            Assert.False(entity.isInvisible);
        }

        /// <summary>The player's animation command naming another player's entity leaves its state.</summary>
        [Fact]
        public async Task AnimationCommandForAnotherPlayersEntityLeavesItsState()
        {
            var (connection, entity) = await OthersEntity(100012u);
            // The animator component's command index starts at 0, the value the assert expects.
            var animator = entity.GetOrAdd<AnimatorStateViewControllerComponent>();
            var command = AnimatableObjectCommand.Get();
            // Unlike the other commands, this one takes its entity id as a Maybe.
            command.EntityId = Maybe<uint>.Some(entity.entityIdentity.value.Value);
            command.State = 5;
            connection.SendReliable(command);
            connection.Service();

            // A command index still at 0 means the animator took no command.
            Assert.Equal(0u, animator.commandIdx.value);
        }
    }
}
