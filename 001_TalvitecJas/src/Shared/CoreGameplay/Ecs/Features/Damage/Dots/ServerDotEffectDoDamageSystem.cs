/*
 * Applies damage for running damage-over-time effects each frame, but only during battle. For
 * every server entity that has both ticks and a dot effect, it skips victims that no longer exist
 * or are dead. Otherwise it deals the settings' damage once per tick counted this frame,
 * attributed to the entity's owner actor and the effect's source.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    public class ServerDotEffectDoDamageSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _dotEffects;

        public ServerDotEffectDoDamageSystem(Contexts contexts)
        {
            _contexts = contexts;
            _dotEffects = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Ticks, ServerMatcher.DotEffect));
        }

        public void Execute()
        {
            // Outside battle no dot damage is dealt at all.
            var isBattleState = _contexts.IsBattleState();
            if (!isBattleState)
            {
                return;
            }

            foreach (var dotEntity in _dotEffects)
            {
                // ownerId is read without a check, so every matched entity is expected to carry
                // one.
                var actorId = dotEntity.ownerId.Value;
                var dotEffect = dotEntity.dotEffect;

                var entityWithEntityIdentity = _contexts.server.GetEntityWithEntityIdentity(dotEffect.victimId);
                if (entityWithEntityIdentity == null || entityWithEntityIdentity.hasDead)
                {
                    continue;
                }
            
                // Example: a ticks.count of 2 with DamageAmount 5 makes two separate DoDamage
                // calls of 5, not a single call of 10.
                for (var i = 0; i < dotEntity.ticks.count; i++)
                {
                    DamageUtils.DoDamage(_contexts, actorId, dotEffect.sourceId, dotEffect.victimId, dotEffect.settings.DamageKind, true, 1, dotEffect.settings.DamageAmount);
                }
            }
        }
    }
}
