/*
 * Toggles the disabled flag on the local player's weapons from the petals input. Each weapon owned
 * by the player maps its slot number to one flag bit, and a weapon whose bit is set in this
 * frame's input flips between enabled and disabled.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponSwitchingSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<InputEntity> _inputs;
        private readonly IGroup<ClientEntity> _weapons;

        public WeaponSwitchingSystem(Contexts contexts)
        {
            _contexts = contexts;
            _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerPetalsInputEvent);
            _weapons = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.Weapon, ClientMatcher.Parent));
        }

        public void Execute()
        {
            var player = CharacterUtils.GetLocalPlayerClientEntity(_contexts);
            if (player == null)
                return;

            var inputs = ReadInput();
            foreach(var e in _weapons)
            {
                if (e.parent.Value != player.entityIdentity.value)
                    continue;
                
                // Slot numbers start at 1: slot 1 maps to bit 0 (value 1) and slot 3 to bit 2
                // (value 4).
                var weaponNumber = (SwitchedWeaponsInputsEvent)(1 << (int)(e.characterSlotNumber.value - 1));
                if (inputs.SwitchedWeapons.HasFlag(weaponNumber))
                    e.isDisabledWeapon = !e.isDisabledWeapon;
            }
        }

        private UpdatePlayerPetalsInputEvent ReadInput()
        {
            // With no input entity this frame, a newly constructed event is returned instead of
            // reading one.
            if (_inputs.count <= 0)
                return new UpdatePlayerPetalsInputEvent();

            // GetSingleEntity expects at most one input entity.
            var inputData = _inputs.GetSingleEntity();
            return inputData.updatePlayerPetalsInputEvent;
        }
    }
}
