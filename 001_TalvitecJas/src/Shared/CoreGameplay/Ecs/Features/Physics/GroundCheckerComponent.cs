/*
 * Client component holding a ground check behaviour, plus an IsOnGround extension that reports
 * false for entities without one and otherwise asks the behaviour, ignoring its four out values.
 */
using Entitas;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class GroundCheckerComponent : IComponent
    {
        public IGroundCheckBehaviour behaviour;
    }

    public static class GroundCheckerCompanion
    {
        public static bool IsOnGround(this ClientEntity entity)
        {
            if (!entity.hasGroundChecker)
            {
                return false;
            }
            return entity.groundChecker.behaviour.IsOnGround(out _, out _, out _, out _);
        }
    }
}
