/*
 * Entitas system that hands the frame's execute and cleanup phases to the input manager.
 */
using Entitas;
using Talvitec.Jas.Client.Features.ConnectionQuality;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input {
    public class InputUpdateSystem : IExecuteSystem, ICleanupSystem {
        private readonly IInputManager _inputManager;
        private readonly IGameConnectionQualityService _connectionQuality;

        public InputUpdateSystem(IInputManager inputManager, IGameConnectionQualityService connectionQuality) {
            _inputManager = inputManager;
            _connectionQuality = connectionQuality;
        }

        public void Execute() {
            // While disconnected, Execute is skipped, so no input entity is created. Cleanup still
            // runs every frame.
            if (_connectionQuality.IsDisconnected())
                return;
            
            _inputManager.Execute();
        }
        
        public void Cleanup() {
            _inputManager.Cleanup();
        }
    }
}
