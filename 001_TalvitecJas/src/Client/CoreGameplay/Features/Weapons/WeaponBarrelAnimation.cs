/*
 * Spins a weapon's barrel while its entity fires with rounds in a clip that is not reloading. The
 * spin continues for rotationStopDelay seconds after firing ends. Each Update reads firing state
 * from the view controller's client entity and game state from the server context. It scales the
 * spin through ShootingSpeedResolver and writes the barrel's local rotation. SpeedScale publishes
 * the current rate and is 0 while idle.
 */
using System;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

using Axis = Talvitec.Jas.Client.CoreGameplay.Axis;
using Transform = UnityEngine.Transform;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponBarrelAnimation : MonoBehaviour, IWeaponBarrelAnimation
    {
        public Transform barrel;
        
        [SerializeField]
        private Axis rotationAxis = Axis.Z;
        
        [SerializeField]
        private float rotationSpeed = 360f;

        [SerializeField]
        private float rotationStopDelay = .5f;

        public float SpeedScale { get; private set; }

        private IViewController _viewController;

        /// <summary>
        /// Accumulated angle in degrees, wrapped by the modulo below.
        /// </summary>
        private float _barrelAngle;

        /// <summary>
        /// Seconds left before the spin stops after the last firing frame.
        /// </summary>
        private float _timeToStop;
        private bool _barrelAnimationDisabled;

        public void Start()
        {
            _viewController = Ensure.NotNull(this.GetComponent<IViewController>(),
                nameof(IViewController));
            // Checked only here, so assigning barrel later does not enable the animation.
            _barrelAnimationDisabled = barrel == null;
        }

        public void Update()
        {
            if (_barrelAnimationDisabled)
                return;

            if (_viewController.Contexts == null)
                return;
        
            if(!_viewController.Contexts.server.hasGame)
                return;
            
            var deltaTime = Time.deltaTime;

            if (_timeToStop > 0f)
            {
                _timeToStop -= deltaTime;
            }

            bool isShooting;
            var serverContext = _viewController.Contexts.server;
            var game = serverContext.gameEntity;
            var clientEntity = _viewController.Entity;
            // At the end of battle the spin stops at once, skipping the stop delay.
            if (game.hasGameState && game.gameState.state == GameStates.EndBattle)
            {
                isShooting = false;
                _timeToStop = 0;
            }
            else
            {
                isShooting = clientEntity.IsShooting()
                        && clientEntity.hasWeaponClip
                        && clientEntity.weaponClip.rounds > 0
                        && !clientEntity.isWeaponClipReloading;
            }

            // When idle, the barrel keeps its last angle.
            if (!isShooting && _timeToStop <= 0f)
            {
                SpeedScale = 0;
                return;
            }

            if (isShooting)
            {
                // Reset on every firing frame, so the delay counts from the last one.
                _timeToStop = rotationStopDelay;
            }

            var shootingSpeedSettings = clientEntity.weaponBalance.shootingSpeed;
            SpeedScale = ShootingSpeedResolver.GetSpeedScale(clientEntity,
                shootingSpeedSettings);

            // rotationSpeed is in degrees per second: at 360, scale 1 and a 1/60 s frame, the
            // barrel turns 6°.
            _barrelAngle =
                (_barrelAngle + rotationSpeed * SpeedScale * deltaTime) % 360;

            var rotation = rotationAxis switch
            {
                Axis.X => Quaternion.Euler(_barrelAngle, 0, 0),
                Axis.Y => Quaternion.Euler(0, _barrelAngle, 0),
                Axis.Z => Quaternion.Euler(0, 0, _barrelAngle),
                _ => throw new ArgumentOutOfRangeException(nameof(rotationAxis))
            };
            // Overwrites the whole local rotation, so only the chosen axis carries the angle.
            barrel.transform.localRotation = rotation;
        }
    }
}
