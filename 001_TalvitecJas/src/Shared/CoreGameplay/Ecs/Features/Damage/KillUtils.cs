/*
 * Marks server entities dead, with or without a killer actor, and can also flag them for
 * destruction.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public static class KillUtils
    {
        public static void Kill(CcgActorId killerId, ServerEntity target)
        {
            // An entity that is already dead keeps its first killer.
            if (target.hasDead) return;
            target.ReplaceDead(Maybe.Some(killerId), 0.0f);
        }

        public static void KillViaSystem(this ServerEntity target)
        {
            if (target.hasDead) return;
            target.ReplaceDead(Maybe<CcgActorId>.None, 0.0f);
        }

        public static void DestroyObject(Maybe<CcgActorId> killerId, ServerEntity entity)
        {
            // Destroy is set even when Dead already existed.
            if (!entity.hasDead) entity.AddDead(killerId, 0.0f);
            entity.ReplaceDestroy(0.0f);
        }
    }
}
