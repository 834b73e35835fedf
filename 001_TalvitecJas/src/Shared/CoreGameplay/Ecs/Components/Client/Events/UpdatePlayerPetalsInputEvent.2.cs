/*
 * Input-context event component wrapping a single SwitchedWeaponsInputsEvent value.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
    [Input]
    public class UpdatePlayerPetalsInputEvent : IComponent
    {
        public SwitchedWeaponsInputsEvent SwitchedWeapons;
    }
}
