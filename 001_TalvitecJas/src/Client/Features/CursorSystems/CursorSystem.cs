/*
 * Hides and locks the mouse cursor while the client has a controlled character, and shows and
 * unlocks it otherwise. The K key swaps that rule, and match completion leaves the cursor shown
 * and unlocked.
 */
using Talvitec.Jas.Shared.Interfaces;
using Entitas;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Shared;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.CursorSystems
{
    public class CursorSystem : IExecuteSystem, IMatchCompleteSystem
    {
        private readonly IGroup<ClientEntity> _controlledCharacterGroup;
        private int _lastFrameCount;
        private bool _invert;

        public CursorSystem(Contexts contexts)
        {
            _controlledCharacterGroup = contexts.client.GetGroup(ClientMatcher.ControlledCharacterStateRole);
        }

        public void Execute()
        {
            // A true isVisible here means the cursor should be hidden: the branch below sets
            // visibility to its negation, and writes only when a change is needed.
            var isVisible = _invert ? _controlledCharacterGroup.count == 0 : _controlledCharacterGroup.count > 0;
            if (isVisible == Cursor.visible)
            {
                Cursor.visible = !isVisible;
                Cursor.lockState = Cursor.visible ? CursorLockMode.None : CursorLockMode.Locked;
            }

            // Comparing frame counts keeps the toggle from flipping twice if Execute runs more
            // than once in a frame.
            if (Input.GetKeyDown(KeyCode.K) && _lastFrameCount != Time.frameCount)
            {
                _invert = !_invert;
                _lastFrameCount = Time.frameCount;
            }
        }

        public void MatchComplete(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EndGameResult result)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
