using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Xunit;

namespace TalvitecJas.Tests.Ecs
{
    public class CooldownSystemTests
    {
        /// <summary>
        /// Two charges recharging side by side: the delay after use runs down by the frame time
        /// once a frame, however many charges recharge.
        /// </summary>
        [Fact]
        public void DelayRunsDownOnceAFrameWhileSeveralChargesRecharge()
        {
            var contexts = new Contexts();
            var time = new TimeService();
            var system = new CooldownSystem<ServerContext, ServerEntity>(contexts.server, ServerMatcher.SimpleCooldown,
                ServerMatcher.MultipleCooldown, time);
            var ability = contexts.server.CreateEntity();
            ability.AddCooldownDescription(new MultipleCooldownDescription(5f, 3, 1f, false));
            ability.PutOnCooldown();
            ability.PutOnCooldown();

            time.Update(1, 0.25f, 0.25f);
            system.Execute();

            Assert.Equal(0.75f, ability.multipleCooldown.delay, 3);
            Assert.Equal(2, ability.multipleCooldown.timeToExpire.Count);
        }
    }
}
