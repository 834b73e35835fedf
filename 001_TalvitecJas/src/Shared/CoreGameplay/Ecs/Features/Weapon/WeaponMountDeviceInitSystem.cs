/*
 * Reactive client system that hands the injected aim settings to a weapon's mount device view
 * controller. It collects entities when WeaponMountDevice is added, Filter drops any that lost the
 * component before execution, and Execute applies the settings.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponMountDeviceInitSystem : ReactiveSystem<ClientEntity>
    {
        private readonly IAimSettings _aimSettings;

        public WeaponMountDeviceInitSystem(Contexts contexts, IAimSettings aimSettings) : base(contexts.client)
        {
            _aimSettings = aimSettings;
        }

	    protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
	    {
		    return context.CreateCollector(ClientMatcher.WeaponMountDevice.Added());
	    }

        /// <summary>
        /// Only collected entities that still have a WeaponMountDevice qualify. The null check happens per entity in Execute.
        /// </summary>
        protected override bool Filter(ClientEntity entity)
        {
            return entity.hasWeaponMountDevice;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            foreach (ClientEntity entity in entities)
            {
                // A null controller is skipped without error, so the settings are applied only
                // when a controller is present.
                entity.weaponMountDevice.mountDeviceViewController?.SetAimSettings(_aimSettings);
            }
        }
    }
}
