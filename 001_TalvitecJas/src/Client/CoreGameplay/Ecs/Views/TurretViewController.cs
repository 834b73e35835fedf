/*
 * Drives a turret's view. A Behavior Designer tree supplies a target transform, and each AI tick
 * turns the tower about the vertical axis toward that target at a capped speed, then writes the
 * tower rotation into the entity. In the other direction, UpdateViewWithDataFromEntity copies the
 * entity's tower rotation and position onto the model, and UpdateEntityWithDataFromView pushes the
 * model's position, body rotation and tower rotation into the entity. InitializeView must run
 * before any AI update, because it caches the transform, the starting aim point and the tree's
 * Target variable that those updates read.
 */
using BehaviorDesigner.Runtime;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
	public class TurretViewController : ViewControllerBase, IPhysicsViewController, IAiController, IPhysicsDisableExtrapolation
	{
		/// <summary>
		/// Name of the tree variable looked up in InitializeView; if the tree has no
		/// SharedTransform under exactly this name, the view logs an error and deactivates itself.
		/// </summary>
		private const string TargetVar = "Target";
		private static readonly ILog Log = LogManager.CreateLog<TurretViewController>();

		public Maybe<IResourceHolder> ResourceHolder { get; private set; }
		public BehaviorTree behaviorTree;
		public Transform tower;
		public float towerRotationSpeed;
		private SharedTransform _target;
		/// <summary>
		/// Last aim point used; it is kept while the target is null, so the tower holds its heading
		/// instead of snapping.
		/// </summary>
		private Vector3 _targetPosition;

		private Transform _transform;
		public BundleSnapshot CustomData { get; private set; }

		/// <summary>
		/// Unity calls OnValidate in the editor when the component is edited, which refills the
		/// tree reference from the same GameObject.
		/// </summary>
		private void OnValidate()
		{
			behaviorTree = GetComponent<BehaviorTree>();
		}
		
		public void InitializeAi(Contexts contexts, ClientEntity entity, BundleSnapshot customData, Maybe<IResourceHolder> resourceHolder)
		{
			CustomData = customData;
			ResourceHolder = resourceHolder;
		}
		
		public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
		{
			base.InitializeView(hierarchyLocator, contexts, entity);
			// The collection is added only when missing, so one already set on the entity is kept.
			if(!Entity.hasPhysicsMoveBehaviourCollection)
				entity.AddPhysicsMoveBehaviourCollection(new System.Collections.Generic.Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour>());
			// Without a health component, the hit colliders, aim bounding box and visibility
			// member part are switched off.
			if (!Entity.hasHealth)
				DisableHitBox();
			
			_transform = transform;
			// The starting aim point is one unit ahead of the turret, so with no target the tower
			// keeps facing the body's forward direction.
			_targetPosition = _transform.position + _transform.forward;
			_target = behaviorTree.GetVariable(TargetVar) as SharedTransform;
			// The as-cast yields null both when the variable is missing and when it has another
			// type; either case ends here.
			if (_target == null)
			{
				Log.Write(LogLevel.Error, "Cannot find Target in BehaviorTree of " + gameObject.name);
				SetActive(false);
			}
		}

		public bool IsEnabled => behaviorTree.enabled;

		public void EnableAi()
		{ 
			behaviorTree.enabled = true;
		}

		public void DisableAi()
		{ 
			behaviorTree.enabled = false;
		}	
		public void UpdateAi(float dt)
		{
			UpdateTowerOrientation(dt);
			UpdateEcsWithModelValues(Entity);
		}

		public void UpdateViewWithDataFromEntity(bool extrapolation)
		{
			UpdateModelWithEcsValues(Entity);
		}
		
		private void DisableHitBox()
		{
			var hitboxes = GetComponentsInChildren<Collider>();
			foreach (var hitbox in hitboxes)
			{
				// Only colliders on layer 7 are disabled; colliders on any other layer keep
				// working.
				if (hitbox.gameObject.layer == 7)
				{
					hitbox.enabled = false;
				}
			}
			
			var aimBounding = GetComponent<AimBoundingBoxViewControllerPart>();
			if (aimBounding != null)
			{
				aimBounding.enabled = false;
			}
			
			var visibility = GetComponent<VisibilityMemberViewControllerPart>();
			if (visibility != null)
			{
				visibility.enabled = false;
			}
		}
		
		private void UpdateTowerOrientation(float deltaTime)
		{
			if (_target != null && _target.Value != null)
			{
				_targetPosition = _target.Value.position;
			}

			var towerForward = tower.forward;
			var toTarget = _targetPosition - _transform.position;
			// The height difference is dropped so that only yaw is computed.
			toTarget.y = 0;

			// Atan2(x, z) gives the yaw in degrees measured from +Z toward +X, the same convention
			// as Unity's Euler Y angle.
			var angle = Mathf.Atan2(towerForward.x, towerForward.z) * Mathf.Rad2Deg;
			
			var targetAngle = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;

			var maxRotationStep = towerRotationSpeed * deltaTime;
			// DeltaAngle returns the shortest signed difference, so the tower turns the short way.
			// For example, angle 170 and target -170 give +20, and with a speed of 90 and dt 0.1
			// the step is clamped to 9, giving 179.
			var rotationStep = Mathf.Clamp(Mathf.DeltaAngle(angle, targetAngle), -maxRotationStep, maxRotationStep);

			var newAngle = (float)(angle + rotationStep);

			// Any pitch or roll on the tower is replaced, since only yaw is set.
			tower.rotation = Quaternion.Euler(0f, newAngle, 0f);
		}

		public Vector3 MoveTo(Vector3 newPosition)
		{
			// The requested position is ignored and the current one is returned, so moves through
			// this call never displace the turret.
			return _transform.position;
		}

		private void UpdateEcsWithModelValues(ClientEntity entity)
		{
			entity.ReplaceTowerRotation(tower.rotation);
		}
		
		private void UpdateModelWithEcsValues(ClientEntity entity)
		{
			tower.rotation = entity.towerRotation.value;
			_transform.position = entity.position.value;
		}

		public void UpdateEntityWithDataFromView()
		{
			var modelTransform = transform;
			var entity = Entity;
			entity.ReplacePosition(modelTransform.position);
			entity.ReplaceBodyRotation(modelTransform.rotation);
			entity.ReplaceTowerRotation(tower.rotation);
		}
	}
}
