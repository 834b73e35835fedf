/*
 * Keeps a row of Animation objects in step with the weapon clip's round count. The process sits on
 * the weapon entity itself, and each call compares the clip's rounds with the last count shown. A
 * rise plays the reload animation on objects from the front. A fall plays the fire animation on
 * objects mirrored from the back.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponReloadingAnimation : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf(
            "Process." + nameof(WeaponReloadingAnimation)
        );

        public Animation[] reloadingObjects;
        public string reloadingAnimation;
        public string fireAnimation;

        /// <summary>
        /// Rounds already shown; it starts at 0, so the first call with a loaded clip plays the
        /// reload animation on every object up to that count.
        /// </summary>
        private uint _lastAmmo;

        private int _offsetCount;

        private ClientEntity _weapon;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddProcess(ProcessName, this);

            _weapon = entity;
            // Last array index, used to mirror fire animations to the opposite end from reloads.
            _offsetCount = reloadingObjects.Length - 1;
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveProcess();
        }

        public ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            if (_weapon == null || !_weapon.hasWeaponClip)
            {
                return ProcessState.Continue;
            }

            var count = _weapon.weaponClip.rounds;
            SetActiveCount(count);
            return ProcessState.Continue;
        }

        private void SetActiveCount(uint count)
        {
            // Indices reach count - 1, so the clip's round count must not exceed
            // reloadingObjects.Length.
            while (_lastAmmo < count)
            {
                reloadingObjects[_lastAmmo].Play(reloadingAnimation);
                _lastAmmo++;
            }

            while (_lastAmmo > count)
            {
                // Example with 3 objects: going from 3 rounds to 2 sets _lastAmmo to 2 and fires
                // index 2 - 2 = 0; going from 2 to 1 fires index 1.
                _lastAmmo--;
                reloadingObjects[_offsetCount - _lastAmmo].Play(fireAnimation);
            }
        }
    }
}
