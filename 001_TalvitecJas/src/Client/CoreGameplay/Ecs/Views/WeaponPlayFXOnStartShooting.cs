/*
 * Plays a one-shot charging visual effect each time a weapon starts shooting, then re-arms once
 * that shooting signal clears. EmbedToEntity registers the object as a process handler on a
 * separate client entity, and Handle then drives a two-state loop on each call. While ready,
 * Activate spawns a VFX request once the watched signal appears. While waiting, a cooldown runs
 * down and ShouldReset must see the signal gone. InitWeapon runs lazily and picks the signal once,
 * from the weapon balance: shot delay, burst, or single shot.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared;
using UnityEngine;
using Talvitec.Jas.Client.VFX;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponPlayFXOnStartShooting : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        /// <summary>
        /// Process key built from the class name, so every instance registers under the same
        /// symbol.
        /// </summary>
        private static readonly Symbol ProcessName =
            Symbol.ValueOf("Process." + nameof(WeaponPlayFXOnStartShooting));

        /// <summary>
        /// Names the weapon signal whose rising edge counts as "started shooting"; InitWeapon fixes
        /// it once and nothing changes it afterwards.
        /// </summary>
        private enum TrackingParam
        {
            BeforeShootDelay,
            Burst,
            SingleShot
        }

        public ViewVariantSettings chargingVariantView;
        public Transform fxParent;
        /// <summary>
        /// Minimum seconds spent waiting after an effect before the reset condition is even
        /// checked.
        /// </summary>
        public float timer = 1f;

        private Contexts _contexts;
        private ClientEntity _entity;
        private ClientEntity _executeEntity;
        private bool _ready;
        private float _timer;
        private bool _init;

        private TrackingParam _trackingParam;

        private string _chargingEffectName;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;

            // The process lives on this extra entity rather than on the weapon, so
            // DetachFromEntity removes it from here.
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);

            // The variant is resolved once at embed time, and every effect this instance spawns
            // uses this name.
            _chargingEffectName = chargingVariantView.GetAssetVariant();

            Reset();
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _executeEntity?.RemoveProcess();
            _entity = null;
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            // Initialization is retried on every call until the weapon has balance data; until
            // then the process just continues and nothing is tracked.
            if (!_init)
            {
                InitWeapon();
                if (!_init)
                {
                    return ProcessState.Continue;
                }
            }

            if (_ready)
            {
                ReadyUpdate();
            }
            else
            {
                WaitingUpdate(deltaTime);
            }

            return ProcessState.Continue;
        }

        private void InitWeapon()
        {
            if (!_entity.hasWeaponBalance)
            {
                return;
            }


            var balance = _entity.weaponBalance;
            // The order sets priority: a positive shot delay wins even when a burst is also
            // configured, and a burst wins over single shots.
            if (balance.delayBeforeShot > 0f)
            {
                _trackingParam = TrackingParam.BeforeShootDelay;
            }
            else if (balance.burst != null)
            {
                _trackingParam = TrackingParam.Burst;
            }
            else
            {
                _trackingParam = TrackingParam.SingleShot;
            }

            _init = true;
        }

        private void ReadyUpdate()
        {
            // During a clip reload the component stays ready but does not fire the effect.
            if (_entity.isWeaponClipReloading)
            {
                return;
            }

            if (ShouldActivate())
            {
                Activate();
            }
        }

        private bool ShouldActivate()
        {
            switch (_trackingParam)
            {
                case TrackingParam.BeforeShootDelay:
                    return _entity.hasShotDelay;
                case TrackingParam.Burst:
                    // A burst counts as active only while needShoot is nonzero.
                    return _entity.hasWeaponBurstSize && _entity.weaponBurstSize.needShoot != 0;
                default: //TrackingParam.SingleShot
                    return _entity.isShoot;
            }
        }

        private bool ShouldReset()
        {
            switch (_trackingParam)
            {
                case TrackingParam.BeforeShootDelay:
                    return !_entity.hasShotDelay;
                case TrackingParam.Burst:
                    return !_entity.hasWeaponBurstSize || _entity.weaponBurstSize.needShoot == 0;
                default: //TrackingParam.SingleShot
                    return !_entity.isShoot;
            }
        }

        private void WaitingUpdate(float deltaTime)
        {
            // Example: timer 1 and deltaTime 0.25 bring _timer to 0 on the fourth call, which then
            // falls through to the reset check in that same call. If the signal is still on,
            // _timer stays at or below zero and the check repeats every call, so holding fire
            // plays the effect only once.
            if (_timer > 0f)
            {
                _timer -= deltaTime;
                if (_timer > 0f)
                {
                    return;
                }
            }

            if (ShouldReset())
            {
                Reset();
            }
        }

        private void Activate()
        {
            // Switching to waiting here keeps the next call from spawning a second effect for the
            // same shot.
            _ready = false;
            _timer = timer;


            // The effect is requested through a new client entity, placed at fxParent and oriented
            // along its forward axis.
            _contexts.client.CreateEntity().AddVfxRequest(
                _chargingEffectName,
                fxParent.position,
                fxParent.forward,
                fxParent.gameObject);
        }

        private void Reset()
        {
            _ready = true;
        }
    }
}
