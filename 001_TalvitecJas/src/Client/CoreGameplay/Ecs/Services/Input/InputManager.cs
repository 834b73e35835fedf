/*
 * Keeps a registry of input services keyed by integer ids and drives them every frame. Execute
 * first creates a fresh input entity with neutral player, ability and petals events, then runs
 * each registered service. Cleanup forwards to each service in the same way. The input config is
 * checked in the constructor, which throws for unsupported input types.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Exceptions;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input {
    public class InputManager: IInputManager, IDisposable {
        /// <summary>
        /// Assigned only after Validate passes, so a built manager always holds a Mobile or
        /// Computer config.
        /// </summary>
        public InputConfig Config { get; }
        
        private readonly Contexts _contexts;
        /// <summary>
        /// The next id to hand out. It starts at 0 and only grows, so ids are 0, 1, 2… and an id is
        /// never reused after removal.
        /// </summary>
        private int _counter;
        private readonly Dictionary<int, IInputService> _inputServices = new Dictionary<int, IInputService>();

        public InputManager(InputConfig inputConfig, Contexts contexts) {
            _contexts = contexts;
            Validate(inputConfig);
            Config = inputConfig;
        }

        public void Dispose() {
        }

        public void Execute() {
            // A new entity carrying zero vectors, false flags and None events is created every
            // frame, even when no service is registered.
            var inputEntity = _contexts.input.CreateEntity();
            inputEntity.AddUpdatePlayerInputEvent(Vector2.zero, Vector2.zero, false, false, false, false, false, false, false);
            inputEntity.AddUpdatePlayerAbilityInputEvent(AbilityInputEvent.None);
            inputEntity.AddUpdatePlayerPetalsInputEvent(SwitchedWeaponsInputsEvent.None);
            
            // Services must not register or remove themselves while this loop runs. Changing a
            // Dictionary during enumeration throws InvalidOperationException.
            foreach (KeyValuePair<int, IInputService> inputService in _inputServices) {
                inputService.Value.Execute();
            }
        }

        public void Cleanup() {
            foreach (KeyValuePair<int, IInputService> inputService in _inputServices) {
                inputService.Value.Cleanup();
            }
        }

        public int RegisterInputService(IInputService service) {
            var id = GetId();
            _inputServices.Add(id, service);
            return id;
        }

        public void RemoveInputService(int id) {
            // An unknown id is ignored, because Dictionary.Remove just returns false.
            _inputServices.Remove(id);
        }

        private int GetId() {
            return _counter++;
        }

        /// <summary>
        /// Only Mobile and Computer are accepted. Any other type makes the constructor throw.
        /// </summary>
        private void Validate(InputConfig config) {
            switch (config.InputType) {
                case InputType.Mobile:
                case InputType.Computer:
                    break;
                default:
                    throw new JasException($"Unexpected input type (input_type={config.InputType})");
            }
        }
    }
}
