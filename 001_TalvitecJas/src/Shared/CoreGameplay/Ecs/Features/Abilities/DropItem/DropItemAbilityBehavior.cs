/*
 * Decides on the client where a drop item lands and whether the ability may be used. GetPoint
 * takes the spot from an AI target, or else from a stored DropItemSpawnPosition. Failing both, it
 * runs two raycasts: forward from a point above the ability owner, then straight down.
 * IsAbilityCanBeUsed rejects spots nearer than MinForwardDist, and EnrichActivationParameters
 * copies the spot plus the ItemSpawner settings into the activation parameters component.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
	public class DropItemAbilityBehavior : IAbilityBehaviour
	{
		public static readonly DropItemAbilityBehavior Instance = new DropItemAbilityBehavior();

		private const float OffsetFromWall = 2f;
		private const float DefaultDropHeight = 4f;

		/// <summary>
		/// One hit buffer shared by every instance and by both raycasts, created on first use.
		/// </summary>
		private static RaycastHit[] _reusableHits;

		public virtual bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
		{
			IDropItemAbilitySettings settings = (IDropItemAbilitySettings) ability.abilityDescription.Value.AbilitySettings;
			// A MinForwardDist of zero or less skips the point search entirely, so the ability is
			// usable even where GetPoint would fail.
			if (settings.MinForwardDist <= 0)
			{
				return true;
			}

			if (!GetPoint(contexts, character, ability, out Vector3 point, out Vector3 _))
			{
				return false;
			}

			Vector3 toForwardPoint = (((MonoBehaviour) ability.view.Controller).transform.position - point).ToLateral();
			// Squared values are compared. For example, MinForwardDist 3 needs a squared distance
			// of at least 9, so a spot 2.5 away (6.25) is rejected.
			return toForwardPoint.sqrMagnitude >= settings.MinForwardDist * settings.MinForwardDist;
		}

		public virtual void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character,
			ClientEntity ability)
		{
		}

		public virtual Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
		{
			// GetPoint's result is not checked here. It must run before ResetSpawnPosition, which
			// removes the stored spawn position GetPoint may just have read, so a stored position
			// serves one activation only.
			GetPoint(contexts, character, ability, out Vector3 position, out Vector3 direction);

			ResetSpawnPosition(ability);

			ItemSpawnerComponent settings = contexts.server.GetEntityWithEntityIdentity(ability.entityIdentity.value).itemSpawner;
			DropItemAbilityActivationParametersComponent parameters = ability.GetOrAdd<DropItemAbilityActivationParametersComponent>();
			parameters.assetName.value = settings.assetName.value;
			parameters.hitPoints.value = settings.hitPoints.value;
			parameters.lifeTime.value = settings.lifeTime.value;
			parameters.position.value = position;
			parameters.direction.value = direction;
			parameters.canBeAttackedByAlly.value = settings.canBeAttackedByAlly.value;
			parameters.spawnDelay.value = settings.spawnDelay.value;

			return Maybe<Type>.Some(typeof(DropItemAbilityActivationParametersComponent));
		}

		protected static bool GetPoint(Contexts contexts, ClientEntity character, ClientEntity ability, out Vector3 position,
			out Vector3 direction)
		{
			position = Vector3.zero;
			direction = Vector3.zero;

			// An AI target transform takes precedence over a stored spawn position and over the
			// raycasts.
			if (character.hasAiAbilityTarget)
			{
				Transform transform = character.aiAbilityTarget.transform;
				position = transform.position;
				direction = transform.forward;
				return true;
			}

			if (ability.hasDropItemSpawnPosition)
			{
				DropItemSpawnPositionComponent spawnComponent = ability.dropItemSpawnPosition;
				position = spawnComponent.position;
				direction = spawnComponent.direction;
				return true;
			}

			IDropItemAbilitySettings settings = (IDropItemAbilitySettings) ability.abilityDescription.Value.AbilitySettings;

			Vector3 heightOffset = Vector3.up * DefaultDropHeight;
			Vector3 abilityOwnerPosition = ability.view.Controller.Transform.position;
			// The search starts DefaultDropHeight (4) units above the ability owner's view
			// position.
			Vector3 currentPoint = abilityOwnerPosition + heightOffset;
			Vector3 cameraPosition = character.hasSight
				? character.sight.transform.position
				: contexts.client.camera.Camera.Camera.transform.position;
			// The direction runs from the camera, or from the character's sight transform if it
			// has one, toward the raised start point, then goes through ToLateral and is
			// normalized.
			direction = (currentPoint - cameraPosition).ToLateral().normalized;
			Vector3 dir = direction;

			Vector3 point = currentPoint + dir * settings.ForwardDist;
			// With no hit within ForwardDist, the preset far point is kept.
			// For example, with ForwardDist 10 and a wall at 6, the point ends up 4 units out
			// after the pullback.
			Raycast(currentPoint, dir, settings.ForwardDist, ref point);

			point -= dir * OffsetFromWall;

			Vector3 pos = point + Vector3.down * settings.DownDist;
			// The downward cast starts at the pulled-back point. With no hit within DownDist the
			// method returns false, leaving position at zero while direction is already set.
			if (!Raycast(point, Vector3.down, settings.DownDist, ref pos))
			{
				return false;
			}

			position = pos;

			return true;
		}

		protected static void ResetSpawnPosition(ClientEntity entity)
		{
			if (entity.hasDropItemSpawnPosition)
			{
				entity.RemoveDropItemSpawnPosition();
			}
		}

		private static bool Raycast(Vector3 position, Vector3 direction, float dist, ref Vector3 outPosition)
		{
			if (_reusableHits == null)
			{
				_reusableHits = new RaycastHit[100];
			}

			// At most 100 hits fit in the shared buffer. With no hits, outPosition keeps the value
			// the caller preset and false is returned.
			int count = UnityEngine.Physics.RaycastNonAlloc(position, direction, _reusableHits, dist, layerMask: 1);
			if (count == 0)
			{
				return false;
			}

			// The threshold starts at the distance to the preset outPosition, so only nearer hits
			// replace it. The loop keeps the nearest one, since RaycastNonAlloc returns hits in no
			// guaranteed order. True is returned even when no hit is nearer.
			float minMagnitude = (position - outPosition).sqrMagnitude;
			for (int i = 0; i < count; i++)
			{
				float magnitude = (_reusableHits[i].point - position).sqrMagnitude;
				if (magnitude < minMagnitude)
				{
					minMagnitude = magnitude;
					outPosition = _reusableHits[i].point;
				}
			}

			return true;
		}
	}
}
