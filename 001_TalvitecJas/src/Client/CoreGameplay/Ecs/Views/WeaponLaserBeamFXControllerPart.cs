/*
 * Requests a laser visual effect at fxParent each time the weapon switches from not shooting to
 * shooting. It runs as a process on a separate client entity it creates, and reads the weapon
 * entity's reload, shot delay and shooting state each frame.
 */
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using Entitas;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponLaserBeamFXControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        public ViewVariantSettings laserVariantView;
        public Transform fxParent;

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.WeaponLaserBeamFXControllerPart");

        private Contexts _contexts;
        private ClientEntity _entity;
        private ClientEntity _executeEntity;

        private string _laserEffectName;

        private bool _lastShootingState;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;

            // The process lives on a newly created entity, not on the weapon entity itself.
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);

            // The effect name is resolved once at embed time and reused for every request.
            _laserEffectName = laserVariantView.GetAssetVariant();
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            _executeEntity?.RemoveProcess();
            _entity = null;
        }
        
        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            // Shooting counts only while not reloading and with no pending shot delay.
            var shootingState = !_entity.isWeaponClipReloading && !_entity.hasShotDelay &&
                                WeaponUtils.IsShooting(_entity);

            // Nothing happens while the state is unchanged, so one request is made per change from
            // not shooting to shooting.
            if (shootingState == _lastShootingState)
            {
                return ProcessState.Continue;
            }
            
            // The switch from shooting to not shooting only updates the stored state; no request
            // is made for it.
            if (shootingState)
            {
                Activate();
            }
            
            _lastShootingState = shootingState;
            
            return ProcessState.Continue;
        }

        private void Activate()
        {
            // Each activation creates a new entity carrying one VFX request at the position and
            // forward direction of fxParent.
            var entity = _contexts.client.CreateEntity();
            entity.AddVfxRequest(_laserEffectName,
                fxParent.position, fxParent.forward, fxParent.gameObject);
        }
    }
}
