/*
 * Input-context event component holding one AbilityInputEvent flag value.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
    [Input]
    public class UpdatePlayerAbilityInputEvent : IComponent
    {
        public AbilityInputEvent Ability;
    }
}
