/*
 * Drives the aim-frame HUD for the local player's character once per frame. Execute finds the
 * character by going from the local player id to the server actor entity, then from its
 * spawned-character id to the client entity; if any link is missing, the frame is left as it was.
 * It then picks Manual or Auto mode from the manual target lock flag and pushes the mode to the
 * GUI controller only when it changes. Finally it moves the frame to the character's aim screen
 * rect or resets it, passing frame time so the controller can animate. The constructor calls
 * Setup, and Init shows the frame.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class AimFrameRenderSubSystem
    { 
        private readonly Contexts _contexts;
        private readonly IGuiControllerAimFrame _guiControllerAimFrame;
        private readonly ITimeService _timeService;
        /// <summary>
        /// Starts at the enum's default value, so on the first frame SetMode is skipped if the
        /// current mode already equals that default.
        /// </summary>
        private IGuiControllerAimFrame.Mode _previousTargetLockMode;
        
        public AimFrameRenderSubSystem(Contexts contexts, ITimeService timeService, IAimSettings aimSettings, IGuiControllerAimFrame guiControllerAimFrame)
        { 
            _contexts = contexts;
            _guiControllerAimFrame = guiControllerAimFrame;
            _timeService = timeService;
            
            guiControllerAimFrame.Setup(aimSettings);
        } 
        
        public void Init()
        { 
            _guiControllerAimFrame.Show();     
        }
        
        public void Execute()
        {
            if (!TryGetLocalCharacter(out ClientEntity character)) {
                return;
            }
            
            IGuiControllerAimFrame.Mode currentMode = UpdateMode(character);
            
            UpdateRect(currentMode, character);
        }
        
        private bool TryGetLocalCharacter(out ClientEntity character)
        {
            character = null;
            
            // The local player's actor id is looked up in the server context, because the
            // spawned-character link lives on the server actor entity.
            CcgActorId localActorId = _contexts.client.localPlayer.Id;
            ServerEntity serverActorEntity = _contexts.server.GetEntityWithActor(localActorId);

            if (serverActorEntity == null) {
                return false;
            }

            if (!serverActorEntity.hasSpawnedCharacter) {
                return false;
            }
            
            CcgEntityId characterEntityId = serverActorEntity.spawnedCharacter.CharacterId;
            // The character id from the server entity is matched against entity identities in the
            // client context to get the locally rendered character.
            character = _contexts.client.GetEntityWithEntityIdentity(characterEntityId);

            return character != null;
        }

        private IGuiControllerAimFrame.Mode UpdateMode(ClientEntity character)
        {
            var currentMode = character.isManualTargetLock ? IGuiControllerAimFrame.Mode.Manual : IGuiControllerAimFrame.Mode.Auto;
            
            // SetMode is called only on a mode change, while the rect is updated every frame.
            if (_previousTargetLockMode != currentMode) {
                _guiControllerAimFrame.SetMode(currentMode);
                _previousTargetLockMode = currentMode;
            }

            return currentMode;
        }

        private void UpdateRect(IGuiControllerAimFrame.Mode currentMode, ClientEntity character)
        {
            switch (currentMode)
            {
                case IGuiControllerAimFrame.Mode.Auto:
                    _guiControllerAimFrame.ResetRect(_timeService.TimeSinceLastFrameSeconds);
                    break;
                
                case IGuiControllerAimFrame.Mode.Manual:
                    // A manual lock with no aim rect yet falls back to the same reset as Auto.
                    if (character.hasAimScreenRect) {
                        _guiControllerAimFrame.UpdateRect(character.aimScreenRect.AimRect, _timeService.TimeSinceLastFrameSeconds);
                    } else {
                        _guiControllerAimFrame.ResetRect(_timeService.TimeSinceLastFrameSeconds);
                    }
                    break;
                
                default:
                    // UpdateMode only yields Auto or Manual, so this is reached only by a mode
                    // value outside those two.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
