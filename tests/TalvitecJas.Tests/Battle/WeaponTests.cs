using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class WeaponTests
    {
        /// <summary>A client entity's state as ReplicateClientStateToServerSystem writes it: its components by index, in one part.</summary>
        internal static void SendClientState(IClientToServerConnection connection, uint replicationId, uint frame,
                                             params (int index, IReplicationComponent component)[] components)
        {
            var writer = new BitBufferSerializer(new NetStack.Serialization.BitBuffer(1024));
            writer.WriteUInt(replicationId);
            foreach (var (index, component) in components)
            {
                writer.WriteInt(index);
                component.WriteTo(writer);
            }

            writer.WriteInt(-1);
            var message = NetSyncState.Get();
            message.channel = (byte)ReplicationKind.Public;
            message.currentFrame = frame;
            message.entitiesCount = 1;
            message.entitiesStateLength = (ushort)writer.PrepareByteBuffer();
            message.entitiesStateBytes = writer.ByteBuffer.Take(message.entitiesStateLength).ToArray();
            message.partsCount = message.partNumber = 1;
            connection.SendUnreliable(message);
            connection.Service();
        }

        /// <summary>The client's actor state: its frame and its shots' hits.</summary>
        private static void SendClientState(IClientToServerConnection connection, ServerEntity actor, uint frame,
                                            params (CcgEntityId source, CcgEntityId target, int damage)[] hits)
        {
            SendClientState(connection, actor.replicationId.Value, frame, (ClientComponentsLookup.Time, new TimeComponent { value = frame }),
                (ClientComponentsLookup.HitsAccumulator, new HitsAccumulatorComponent { hits = hits.ToDictionary(
                    hit => new ClientHitKey(frame, frame, hit.source, hit.target),
                    hit => new HitsAccumulatorComponent.HitsHolder { count = 1, damage = hit.damage }) }));
        }

        /// <summary>The player's character spawned with the rifle the room builds from the uploaded meta, and the bots'.</summary>
        private static async Task<(IClientToServerConnection, ServerEntity, ServerEntity, ServerEntity, ServerEntity)> SpawnWithRifle()
        {
            // The rifle's definitions with its prefab's default damage, as the client's weapon
            // meta loading uploads them, and the damage handlers' global settings.
            var (contexts, connection, actor) = await RoomTests.StartAndSpawn(battle =>
            {
                var rifle = battle.meta.CreateEntity();
                rifle.AddMetaId(new MetaId(3));
                rifle.AddWeaponMetaDefinitions(BlueprintId.ValueOf("gun_rifle"), 7, Maybe<int>.None);
                battle.meta.CreateEntity().AddComponent(MetaComponentsLookup.HermitDotGlobalSettings, new HermitDotGlobalSettings());
            });
            // With the client's first state the bots spawn.
            SendClientState(connection, actor, 1);

            var weapon = contexts.server.GetEntities().Single(e => e.hasWeapon && e.ownerId.Value == actor.actor.ActorId);
            ServerEntity Bot(bool ally) => contexts.server.GetEntities().First(e => e.hasCharacter && e.hasTeam
                && e.ownerId.Value != actor.actor.ActorId && (e.team.value == actor.team.value) == ally);
            return (connection, actor, weapon, Bot(false), Bot(true));
        }

        /// <summary>
        /// The rifle carries the game config's damage, and its hit on an enemy, as the
        /// client reports it, takes that damage from the target's health in the room.
        /// </summary>
        [Fact]
        public async Task RifleHitReportedByTheClientDamagesTheEnemy()
        {
            var (connection, actor, weapon, enemy, _) = await SpawnWithRifle();
            SendClientState(connection, actor, 2, (weapon.entityIdentity.value, enemy.entityIdentity.value, (int)weapon.srvOverwriteDamage.value));

            Assert.Equal(BlueprintId.ValueOf("gun_rifle"), weapon.weapon.id);
            Assert.Equal(actor.spawnedCharacter.CharacterId, weapon.parent.Value);
            Assert.Equal(10u, weapon.srvOverwriteDamage.value);
            Assert.Equal(enemy.maxHealth.value - 10u, enemy.health.value);
        }

        /// <summary>A hit on a character of the shooter's own team is friendly fire: it is dropped.</summary>
        [Fact]
        public async Task RifleHitOnAnAllyIsDropped()
        {
            var (connection, actor, weapon, _, ally) = await SpawnWithRifle();
            SendClientState(connection, actor, 2, (weapon.entityIdentity.value, ally.entityIdentity.value, 10));

            Assert.Equal(ally.maxHealth.value, ally.health.value);
        }
    }
}
