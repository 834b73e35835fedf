using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Xunit;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class DamageTests
    {
        /// <summary>
        /// The player's character spawned in the first battle, and a bot's poison ability on it
        /// dealing more than half the character's health each tick.
        /// </summary>
        private static async Task<(IClientToServerConnection, ServerEntity, ServerEntity, CcgActorId)> SpawnUnderBotsDot()
        {
            // The global settings of the damage handlers, uploaded with the client's meta.
            var (contexts, connection, actor) = await RoomTests.StartAndSpawn(battle =>
                battle.meta.CreateEntity().AddComponent(MetaComponentsLookup.HermitDotGlobalSettings, new HermitDotGlobalSettings()));
            Assert.Equal(GameStates.Battle, contexts.server.gameEntity.gameState.state);

            var character = contexts.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            var bot = contexts.server.GetEntities().First(e => e.hasActor && e.hasBot).actor.ActorId;
            var ability = contexts.server.CreateEntity();
            ability.AddEntityIdentity(CcgEntityId.ValueOf(100000u));
            ability.AddAbility(new AbilityId("poison"), BlueprintId.ValueOf("bastion_assault"));
            var dot = contexts.server.CreateEntity();
            dot.AddOwnerId(bot);
            dot.AddDotEffect(ability.entityIdentity.value, character.entityIdentity.value,
                new DotEffectSettings(DamageKind.Poison, character.health.value / 2 + 1, 1f, 10f));
            return (connection, character, dot, bot);
        }

        /// <summary>
        /// Each tick of the effect lowers the character's health through the room's damage
        /// system, and the tick that takes the rest kills it, credited to the bot.
        /// </summary>
        [Fact]
        public async Task DamageLowersHealthAndTheLastHitKills()
        {
            var (connection, character, dot, bot) = await SpawnUnderBotsDot();
            var fullHealth = character.health.value;

            dot.AddTicks(1);
            connection.Service();

            Assert.Equal(fullHealth - (fullHealth / 2 + 1), character.health.value);
            Assert.False(character.hasDead);

            dot.AddTicks(1);
            connection.Service();

            Assert.Equal(0u, character.health.value);
            Assert.True(character.hasDead);
            Assert.Equal(bot, character.dead.killerId.Get());
        }

        /// <summary>
        /// A hit whose source is gone by the time the room handles its damage event, as a
        /// projectile removed on impact, still counts as the damage the player's actor took.
        /// </summary>
        [Fact]
        public async Task DamageFromASourceGoneBeforeItsEventIsHandledCounts()
        {
            var (contexts, connection, actor) = await RoomTests.StartAndSpawn(battle =>
                battle.meta.CreateEntity().AddComponent(MetaComponentsLookup.HermitDotGlobalSettings, new HermitDotGlobalSettings()));
            var character = contexts.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            var bot = contexts.server.GetEntities().First(e => e.hasActor && e.hasBot).actor.ActorId;
            var shot = contexts.server.CreateEntity();
            shot.AddEntityIdentity(CcgEntityId.ValueOf(100001u));
            shot.AddAbility(new AbilityId("shot"), BlueprintId.ValueOf("bastion_assault"));

            contexts.DoDamage(bot, shot.entityIdentity.value, character.entityIdentity.value, DamageKind.Kinetic,
                isEffect: false, hitsCount: 1, damageAmount: 10);
            shot.Destroy();
            connection.Service();

            Assert.Equal(10u, actor.totalTakenDamageStatistic.value);
        }

        /// <summary>An invulnerable character, set so by the player's command, takes no damage.</summary>
        [Fact]
        public async Task InvulnerableCharacterTakesNoDamage()
        {
            var (connection, character, dot, _) = await SpawnUnderBotsDot();
            var fullHealth = character.health.value;
            var command = SetInvulnerableCommand.Get();
            command.EntityId = character.entityIdentity.value.Value;
            command.IsInvulnerable = true;
            connection.SendReliable(command);
            connection.Service();

            dot.AddTicks(1);
            connection.Service();

            Assert.True(character.isInvulnerable);
            Assert.Equal(fullHealth, character.health.value);
        }

        /// <summary>A shot whose shooter's actor has left the room belongs to no team.</summary>
        [Fact]
        public void ShotOfAnActorThatLeftHasNoTeam()
        {
            var contexts = new Contexts();
            var shot = contexts.server.CreateEntity();
            shot.AddOwnerId(CcgActorId.ValueOf(7));

            Assert.False(shot.GetTeam(contexts).HasValue);
        }

        /// <summary>
        /// Health regeneration ticks once per tick time: a frame spanning several ticks leaves the
        /// time until the next one, so a short frame after it adds none.
        /// </summary>
        [Fact]
        public void RegenerationAfterALongFrameWaitsForTheNextTick()
        {
            Assert.Equal(4, TimeUtils.CalcTicks(1f, 2f, 7f, out var residue));
            Assert.Equal(0, TimeUtils.CalcTicks(residue, 2f, 1f, out _));
        }
    }
}
