/*
 * Reads the look vector from the single input entity with an update-player-input event, or returns
 * zero when no such entity exists.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CameraInputService : ICameraInputService
    {
        private readonly IGroup<InputEntity> _input;
        public Vector2 Look 
            => _input.count > 0 ? _input.GetSingleEntity().updatePlayerInputEvent.Look : Vector2.zero;

        public CameraInputService(Contexts contexts) =>
            _input = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
    }
}
