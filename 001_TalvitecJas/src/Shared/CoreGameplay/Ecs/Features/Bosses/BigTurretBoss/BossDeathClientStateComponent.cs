/*
 * Client-only record of where the boss death sequence stands: initial, preparing to explode, or
 * exploded.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Client]
    public class BossDeathClientStateComponent : Entitas.IComponent
    {
        public enum State
        {
            Initial = 0,
            PreparingToExplode = 1,
            Exploded = 2,
        }

        public State state;
    }
}
