/*
 * Input-context event component carrying player input: Move and Look as 2D vectors, plus boolean
 * flags for fire, reload, target switching, ability and look touch.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
    [Input]
    public class UpdatePlayerInputEvent : IComponent
    {
        public Vector2 Move;
        public Vector2 Look;
        public bool Fire;
        public bool Reload;
        public bool SwitchTargetLockMode;
        public bool NextTarget;
        public bool PreviousTarget;
        public bool Ability;
        public bool LookTouched;
    }
}
