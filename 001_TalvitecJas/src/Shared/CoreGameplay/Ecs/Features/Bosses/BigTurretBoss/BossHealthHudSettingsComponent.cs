/*
 * Meta component with a single float setting, hudShowDistance.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Meta]
    public class BossHealthHudSettingsComponent: IComponent
    {
        public float hudShowDistance;
    }
}
