using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Xunit;

namespace TalvitecJas.Tests.Ecs
{
    /// <summary>
    /// The generated ECS code as the game's systems use it: entities made through Contexts, changed
    /// through the generated Add/Replace/Remove methods, found through groups and entity indices.
    /// </summary>
    public class GeneratedEcsTests
    {
        [Fact]
        public void ClientEntityEntersAndLeavesGroupAndOwnerIndex()
        {
            var contexts = new Contexts();
            var owned = contexts.client.GetGroup(ClientMatcher.OwnerId);
            var entity = contexts.client.CreateEntity();

            entity.AddOwnerId(CcgActorId.ValueOf(3));
            Assert.Contains(entity, owned.GetEntities());
            Assert.Contains(entity, contexts.client.GetEntitiesWithOwnerId(CcgActorId.ValueOf(3)));

            entity.ReplaceOwnerId(CcgActorId.ValueOf(4));
            Assert.Empty(contexts.client.GetEntitiesWithOwnerId(CcgActorId.ValueOf(3)));
            Assert.Contains(entity, contexts.client.GetEntitiesWithOwnerId(CcgActorId.ValueOf(4)));

            entity.RemoveOwnerId();
            Assert.Empty(owned.GetEntities());
            Assert.Empty(contexts.client.GetEntitiesWithOwnerId(CcgActorId.ValueOf(4)));
        }

        [Fact]
        public void FlagComponentJoinsGroupOnceAndUniqueComponentIsSetOnce()
        {
            var contexts = new Contexts();
            var active = contexts.server.GetGroup(ServerMatcher.Active);
            var entity = contexts.server.CreateEntity();

            entity.isActive = true;
            entity.isActive = true;
            Assert.Equal(1, active.count);
            entity.isActive = false;
            Assert.Equal(0, active.count);

            contexts.client.SetLocalPlayer(CcgActorId.ValueOf(1));
            Assert.Throws<EntitasException>(() => contexts.client.SetLocalPlayer(CcgActorId.ValueOf(2)));
            contexts.client.ReplaceLocalPlayer(CcgActorId.ValueOf(2));
            Assert.Equal(CcgActorId.ValueOf(2), contexts.client.localPlayer.Id);
        }
    }
}
