/*
 * Decides each frame whether the boss hud should show and writes the answer to the client
 * isBossHudVisible flag, which BossHealthHudSystem reads. The boss must exist, be alive, visible
 * and not invulnerable. It must also be closer to the local player than the configured
 * hudShowDistance.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class BossHudVisibilitySystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _bosses;
        private readonly IGroup<MetaEntity> _settings;

        public BossHudVisibilitySystem(Contexts contexts)
        {
            _contexts = contexts;
            _bosses = _contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.BigTurretBoss, ServerMatcher.BossActive));
            _settings = contexts.meta.GetGroup(MetaMatcher.AllOf(MetaMatcher.BossHealthHudSettings));
        }

        public void Execute()
        {
            var bossEntity = FindClosestBoss();
            var isVisible = bossEntity != null && !bossEntity.hasDead && !bossEntity.isInvisible && !bossEntity.isInvulnerable;

            if (isVisible)
            {
                var settings = GetBossSettings();
                // With no local player the distance falls back to infinity, so the hud stays
                // hidden. For example, a distance of 25 against a limit of 30 shows it.
                var distance = GetDistanceToPlayer(bossEntity).GetOrElse(float.PositiveInfinity);
                isVisible = distance < settings.hudShowDistance;
            }

            _contexts.client.isBossHudVisible = isVisible;
        }

        private ServerEntity FindClosestBoss()
        {
            return _bosses.count == 0 ? null : _bosses.GetSingleEntity();
        }

        private BossHealthHudSettingsComponent GetBossSettings()
        {
            return _settings.GetSingleEntity().bossHealthHudSettings;
        }

        private Maybe<float> GetDistanceToPlayer(ServerEntity bossEntity)
        {
            var player = _contexts.GetLocalPlayerClientEntity();
            if (player == null)
                return Maybe<float>.None;

            // The distance uses the lateral part of the offset between the boss and player
            // positions.
            var distance = (bossEntity.position.value - player.position.value).ToLateral().magnitude;
            return Maybe<float>.Some(distance);
        }
    }
}
