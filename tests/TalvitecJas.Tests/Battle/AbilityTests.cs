using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class AbilityTests
    {
        /// <summary>
        /// The player's character spawns with an on/off ability from the blueprint the client
        /// loads for it (a client-only ability with a toggle cooldown of 1 s each way). The first
        /// request turns it on and starts the cooldown; a request during the cooldown is refused;
        /// once the cooldown has run out the next request turns it off, which starts the cooldown again.
        /// </summary>
        [Fact]
        public async Task AbilityActivatesAndEndsAndItsCooldownRefusesUseUntilItRunsOut()
        {
            // The ability blueprint as LoadAbilitiesSettingsSystem builds it from the character's prefab.
            var (contexts, connection, actor) = await RoomTests.StartAndSpawn(battle =>
            {
                var blueprint = battle.client.CreateEntity();
                blueprint.AddAbility(Abilities.Dummy, BlueprintId.ValueOf("bastion_assault"));
                blueprint.AddMetaPartOf("bastion_assault");
                blueprint.AddToggleCooldownDescription(new FloatField { value = 1f }, new FloatField { value = 1f });
                blueprint.isClientOnlyAbility = true;
            });
            var ability = contexts.server.GetEntities()
                .Single(e => e.hasAbility && e.hasParent && e.parent.Value == actor.spawnedCharacter.CharacterId);
            // The client's request, in the ability's state that the client sends; the room takes it on the next tick.
            void Request(uint number)
            {
                WeaponTests.SendClientState(connection, ability.replicationId.Value, number,
                    (ClientComponentsLookup.ActivationRequest, new ActivationRequestComponent { requestNumber = number }));
                connection.Service();
            }

            Request(1);
            Assert.True(ability.isActive);
            Assert.Equal(1u, ability.activation.activationNumber.value);
            Assert.True(ability.hasSimpleCooldown);

            Request(2);
            Assert.True(ability.isActive);
            Assert.Equal(1u, ability.activation.activationNumber.value);
            Assert.Equal(0u, ability.activation.deactivationNumber.value);

            // About 2 seconds in one tick: past the 1-second cooldown, short of the 10-second game.
            TimeScale.Value = 20f;
            try
            {
                await Task.Delay(100);
                connection.Service();
            }
            finally
            {
                TimeScale.Value = 1f;
            }
            Assert.False(ability.hasSimpleCooldown);

            Request(3);
            Assert.False(ability.isActive);
            Assert.Equal(1u, ability.activation.deactivationNumber.value);
            Assert.Equal(DeactivationReason.Manual, ability.lastDeactivationReason.value);
            Assert.True(ability.hasSimpleCooldown);
        }

        /// <summary>An ability whose vfx name is not set compares with its last replicated state.</summary>
        [Fact]
        public void AbilityWithoutVfxNameComparesWithItsReplicatedState()
        {
            Assert.True(new PuskarAbilityComponent().EqualsTo(new PuskarAbilityComponent()));
        }
    }
}
