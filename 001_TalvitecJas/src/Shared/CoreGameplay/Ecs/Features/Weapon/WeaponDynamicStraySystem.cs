using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public partial class WeaponDynamicStraySystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        
        private readonly IGroup<ClientEntity> _dynamicStrays;

        /// <summary>
        /// Works on every client entity that has WeaponDynamicStray.
        /// </summary>
        public WeaponDynamicStraySystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _dynamicStrays = contexts.client.GetGroup(ClientMatcher.WeaponDynamicStray);
        }

        public void Execute()
        {
            // Both stray axes of each weapon advance by the same frame delta.
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var weapon in _dynamicStrays)
            {
                UpdateVertical(weapon, deltaTime);
                UpdateHorizontal(weapon, deltaTime);
            }
        }
    }
}
