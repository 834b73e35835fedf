/*
 * Feeds each weapon view its aim point every frame. For each weapon with a view, it requires an
 * IWeaponViewController and finds the owner through the weapon's parent id. It then asks
 * WeaponUtils for an aim point using the weapon's lockRotation flag and the aim settings. A found
 * point updates the controller's focus with the frame's delta time. A missing owner or aim point
 * removes the focus instead, while a wrong controller type only logs a warning and leaves the view
 * untouched.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponAimSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<WeaponAimSystem>();
        
        private readonly ITimeService _time;
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _weapons;
        private readonly IAimSettings _aimSettings;

        public WeaponAimSystem(Contexts contexts, ITimeService time, IAimSettings aimSettings)
        {
            _contexts = contexts;
            _time = time;
            _aimSettings = aimSettings;
            // Entitas keeps this group current as entities gain or lose the Weapon component.
            _weapons = contexts.client.GetGroup(ClientMatcher.Weapon);
        }

        public void Execute()
        {
            var deltaTime = _time.TimeSinceLastFrameSeconds;
            var client = _contexts.client;
            foreach (var weapon in _weapons.GetEntities())
            {
                AimWeapon(weapon, client, deltaTime);
            }
        }

        private void AimWeapon(ClientEntity weapon, ClientContext client, float deltaTime)
        {
            // Weapons without a view are skipped silently; only a view with the wrong controller
            // type is warned about.
            if (!weapon.hasView)
            {
                return;
            }
            
            if (!(weapon.view.Controller is IWeaponViewController controller))
            {
                Log.Warn($"Weapon view controller not found {LogUtils.DumpSignificantEntity(client, weapon)}");
                return;
            }

            var weaponOwner = _contexts.client.GetEntityWithEntityIdentity(weapon.parent.Value);
            if (weaponOwner == null)
            {
                Log.Warn($"Weapon owner not found {LogUtils.DumpSignificantEntity(client, weapon)}");
                // Clearing focus here and below means the controller only holds a target while an
                // aim point is found in the current frame.
                controller.RemoveTargetFocus();
                return;
            }

            if (!TryGetWeaponAimPoint(weaponOwner, weapon, out var target, out var aimPosition))
            {
                controller.RemoveTargetFocus();
                return;
            }
            
            controller.UpdateTargetFocus(aimPosition, deltaTime);
        }

        private bool TryGetWeaponAimPoint(ClientEntity weaponOwner, ClientEntity weapon, out ClientEntity target, out Vector3 aimPosition)
        {
            return WeaponUtils.TryGetWeaponAimPoint(_contexts.client, weapon, weaponOwner, weapon.weaponBalance.lockRotation, _aimSettings, out target, out aimPosition);
        }
    }
}
