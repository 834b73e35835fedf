/*
 * Runs a set of BaseCorrector components as part of an entity's view. Embedding creates two client
 * entities that register this object as a before- and after-process handler. It also gives all
 * correctors one shared HitScansService and puts those that are physics parts into the entity's
 * PhysicsRootComponent. Each tick, BeforeHandle lets enabled correctors prepare and then executes
 * the hit scans they scheduled. AfterHandle pushes the current LOD level into them, runs their
 * main update and saves the physics root state.
 */
using Entitas;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    /// <summary>
    /// Required because EmbedToEntity fetches the LOD tracker with GetComponent and AfterHandle
    /// reads it without a null check.
    /// </summary>
    [RequireComponent(typeof(LodLevelTrackerControllerPart))]
    public class CorrectorControllerPart : MonoBehaviour, IViewControllerPart, IProcessAfterHandler, IProcessBeforeHandler
    {
        public BaseCorrector[] correctors;

        private static readonly Symbol ProcessBeforeName = Symbol.ValueOf("Process.Before.CorrectorControllerPart");
        private static readonly Symbol ProcessAfterName = Symbol.ValueOf("Process.After.CorrectorControllerPart");
        
        private ClientEntity _entity;
        private ClientEntity _executeBeforeEntity;
        private ClientEntity _executeAfterEntity;

        private LodLevelTrackerControllerPart _lodLevelTrackerControllerPart;
        private HitScansService _hitScansService;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _entity = entity;
            _lodLevelTrackerControllerPart = GetComponent<LodLevelTrackerControllerPart>();
            _executeBeforeEntity = contexts.client.CreateEntity();
            _executeBeforeEntity.AddProcessBefore(ProcessBeforeName, this);
            _executeAfterEntity = contexts.client.CreateEntity();
            _executeAfterEntity.AddProcessAfter(ProcessAfterName, this);
            
            // One service for all correctors, so their scheduled casts run together in
            // BeforeHandle.
            _hitScansService = new HitScansService(10, 10, 10);

            foreach (BaseCorrector t in correctors)
            {
                t.Init(contexts, _hitScansService);
            }

            PhysicsRootComponent physicsRootComponent = _entity.GetOrAdd<PhysicsRootComponent>(a => a.Reset());
            foreach (var correctorPart in correctors)
            {
                if (correctorPart is IPhysicsPart part) physicsRootComponent.Add(part);
            }
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // Works on the stored entity rather than the parameter: the physics root is reset,
            // added first if absent, and both process registrations are removed.
            _entity.GetOrAdd<PhysicsRootComponent>(a => a.Reset())?.Reset();
            _executeBeforeEntity?.RemoveProcessBefore();
            _executeAfterEntity?.RemoveProcessAfter();
            _entity = null;
        }

        public ProcessState AfterHandle(Contexts contexts, IEntity process, float deltaTime)
        {
            // Correctors run in array order, and Priority is not consulted here; disabled ones get
            // neither a LOD update nor CustomUpdate.
            foreach (var correctorPart in correctors)
            {
                if (correctorPart.enabled)
                {
                    if (correctorPart is ICorrectorLodLevel part)
                        part.SetLodLevel(_lodLevelTrackerControllerPart.LodLevel);
                    correctorPart.CustomUpdate(deltaTime);
                }
            }

            // Saved only after every enabled corrector has written its pose for this tick.
            PhysicsUtils.SaveRootInternalStates(_entity);
            
            return ProcessState.Continue;
        }

        public ProcessState BeforeHandle(Contexts contexts, IEntity process, float deltaTime)
        {
            foreach (var correctorPart in correctors)
            {
                if (correctorPart.enabled)
                {
                    correctorPart.CustomBeforeUpdate(deltaTime);
                }
            }

            // Runs after every CustomBeforeUpdate, so casts scheduled there are part of this
            // batch.
            _hitScansService.ExecuteScheduledCastsAsync();

            return ProcessState.Continue;
        }
    }
}
