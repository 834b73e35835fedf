/*
 * Drives shooting for clip-fed weapons on the client. Once per frame it reads the frame's delta
 * time and frame number from the shared system-time component. It then passes every weapon entity
 * that has both a clip and a view to ShootingCommons.Shoot, along with the config, projectile and
 * effect id factories and random service given at construction. All firing, ammunition and
 * spawning logic lives in that shared call; this system only picks the weapons and supplies the
 * per-frame inputs.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon
{
    public class WeaponClipBasedShootingSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        private readonly ProjectileIdFactory _projectileIdFactory;
        private readonly EffectIdFactory _effectIdFactory;
        private readonly IRandomService _random;

        private readonly IGroup<ClientEntity> _weapons;

        public WeaponClipBasedShootingSystem(Contexts contexts, JasGameConfig gameConfig,
            ProjectileIdFactory projectileIdFactory, EffectIdFactory effectIdFactory, IRandomService random)
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
            _projectileIdFactory = projectileIdFactory;
            _effectIdFactory = effectIdFactory;
            _random = random;
            // Entitas keeps the group live, so weapons that gain or lose WeaponClip or View join
            // or leave it without a rebuild.
            _weapons = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.WeaponClip, ClientMatcher.View));
        }

        public void Execute()
        {
            var sysTime = _contexts.client.systemTime;
            var deltaTime = sysTime.Delta;
            var tick = sysTime.Frame;

            foreach (var weapon in _weapons)
            {
                // WeaponBalance is not part of the group's matcher, so every matched weapon must
                // also carry it for this access to succeed.
                var weaponBalance = weapon.weaponBalance;

                ShootingCommons.Shoot(_contexts, _gameConfig, weapon,
                        _projectileIdFactory, _effectIdFactory, _random,
                        weaponBalance, deltaTime, tick, Maybe<uint>.None);
            }
        }
    }
}
