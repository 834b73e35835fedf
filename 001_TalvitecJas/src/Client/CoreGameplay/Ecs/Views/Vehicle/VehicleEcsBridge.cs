/*
 * Connects a vehicle's view to its ECS entity by exposing its hit points and abilities. Every
 * sync, move and animation call is passed on to the VehicleViewController on the same object.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleEcsBridge : ViewControllerBase, ICharacterDescription, IPhysicsViewController
    {
        [Header("Meta")]
        public uint hitPoints;
        [NonSerialized]
        internal VehicleViewController _controller;

        public uint HitPoints => hitPoints;
        /// <summary>
        /// Abilities are gathered from the transform hierarchy again on every read.
        /// </summary>
        public CharacterAbilitySlot[] Abilities => AbilityUnityUtils.CollectDefinedAbilities(transform);
        
        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            // The base call runs first so that Entity is set before the body rotation is written,
            // and the controller is initialized before its BodyOrientation is read.
            base.InitializeView(hierarchyLocator, contexts, entity);
            _controller = GetComponent<VehicleViewController>();
            _controller.Initialize();
            Entity.ReplaceBodyRotation(_controller.BodyOrientation);
        }

        public void UpdateViewWithDataFromEntity(bool extrapolation)
        {
            _controller.SyncRemotePhysics(extrapolation);
        }

        public void UpdateEntityWithDataFromView()
        {
            _controller.UpdateEntityWithDataFromView();
        }
        
        public Vector3 MoveTo(Vector3 newPosition)
        {
            return _controller.MoveTo(newPosition);
        }

        public void UpdatePhysicsAnimation(float deltaTime)
        {
            _controller.UpdateViewModel(deltaTime);
        }
    }
}
