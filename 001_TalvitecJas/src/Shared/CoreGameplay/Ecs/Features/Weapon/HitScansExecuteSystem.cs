using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    /// <summary>
    /// Система, отвечает за завершение расчета выпущенных hit scaner-ом из оружия.
    /// </summary>
    public class HitScansExecuteSystem : IExecuteSystem
    {
        private readonly HitScansService _hitScansService;

        public HitScansExecuteSystem(HitScansService hitScansService)
        {
            _hitScansService = hitScansService;
        }

        /// <summary>
        /// Runs casts scheduled on the service. Projectile systems poll the resulting handles
        /// through IsCompleted.
        /// </summary>
        public void Execute()
        {
            _hitScansService.ExecuteScheduledCastsAsync();
        }
    }
}
