/*
 * Scene component that holds the designer-tuned contest zone settings and turns them into meta
 * data. CreateMetaObjects creates a meta entity with the next meta id and stores the result of
 * ToSettings in its ContestZoneSettingsComponent. ToSettings copies timings and score values and
 * converts animator state names to hashes with Animator.StringToHash. It also converts every
 * BlockedAreaMap into a serializable form made of ids, names and positions instead of scene
 * references. The server spawn system waits for this component before creating the zone entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.CoreGameplay.Features.Beacons;
using Talvitec.Jas.Client.CoreGameplay.Features.DeathZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
	public class ContestZoneDescription : MonoBehaviour, IMetaRootDescriptionProvider
	{
		[Header("Timings")]
		[SerializeField]
		[Tooltip("time from start of the match and time between two events")]
		private float startTime;
		[SerializeField]
		[Tooltip("time for event activation, between notification and actual start of event")]
		private float activateTime;
		[SerializeField]
		[Tooltip("contest time")]
		private float contestTime;
		[SerializeField]
		[Tooltip("time between end of contest and blocking map area")]
		private float endingTime;
		[SerializeField]
		[Tooltip("number of times event should be repeated")]
		private uint repeatCount;
		[Header("Beacon Animation")]
		[SerializeField]
		[Tooltip("Contest zone object to be animated on event activation/deactivation")]
		private AnimatableObjectDescription activateObject;
		[SerializeField]
		[Tooltip("name of activate state in animator")]
		private string activateAnimationName;
		[SerializeField]
		[Tooltip("name of deactivate state in animator")]
		private string deactivateAnimationName;

		[Header("Score Settings")]
		[SerializeField]
		[Tooltip("maximum possible score for each team")]
		private uint maxScore;
		[SerializeField] 
		[Tooltip("how often (in seconds) score is changed")]
		private float timeBetweenScoreChanges;
		[SerializeField] 
		[Tooltip("how much score to add based on units number in contest zone")]
		private List<uint> pointerPerDifference;

		[Header("Blocking zones settings")]
		[SerializeField]
		[Tooltip("name of animator state in objects that are animated when blocking map area")]
		private string blockedMapAreaAnimationName;
		[SerializeField]
		[Tooltip("name of animator state in objects that shows awning to leave the area")]
		private string warningAnimationName;
		
		[SerializeField]
		[Tooltip("list of areas to be blocked for TeamA (when TeamB wins")]
		private List<BlockedAreaMap> blockedAreasTeamA;

		[SerializeField]
		[Tooltip("list of areas to be blocked for TeamB (when TeamA wins")]
		private List<BlockedAreaMap> blockedAreasTeamB;

		[Serializable]
		public class BlockedAreaMap
		{ 
			[Tooltip("map objects, that should play animation when zone is blocked")]
			public List<AnimatableObjectDescription> animatableObjects;
			[Tooltip("deathzones, that would be activated to kill players inside blocked area map")]
			public List<DeathZoneUnityDefinition> deathZones;
			[Tooltip("beacons inside blocked map area to be deactivated")]
			public List<BeaconUnityDefinition> beacons;
			[Tooltip("!!!NEW!!! spawn points to be activated when this map area is blocked. This is spawn points inside next zone")]
			public List<Transform> spawnPoints;
			[Tooltip("Id of the area, used to synchronize with minimap")]
			public string areaId;

			[Tooltip("Center of the area to show on minimap")]
			public Transform center;

			/// <summary>
			/// Animatable objects are recorded by Id.Name, death zones by Id and beacons by their
			/// object name. Spawn points and the center are sampled as world position and forward
			/// direction at call time, so later moves of those transforms are not reflected.
			/// </summary>
			public ContestZoneSettings.BlockedAreaMap ToSerializable()
			{
				return new ContestZoneSettings.BlockedAreaMap
				{
					animatableObjectIds = animatableObjects
						.Select(it => it.Id.Name)
						.ToList(),
					deathZoneIds = deathZones
						.Select(it => it.Id)
						.ToList(),
					beacons = beacons
						.Select(it => it.name)
						.ToList(),
					spawnPoints = spawnPoints
						.Select(it => new ContestZoneSettings.BlockedAreaMap.SpawnPointDescription()
						{
							pos = it.position,
							dir = it.forward,
						})
						.ToList(),
					areaId = areaId,
					position = center.position
				};
			}
			
			
		}


		/// <summary>
		/// Each call creates another meta entity.
		/// </summary>
		public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider)
		{
			var zoneEntity = metaContext.CreateEntity();
			zoneEntity.AddMetaId(metaIdProvider.Next());
			zoneEntity
				.GetOrAdd<ContestZoneSettingsComponent>()
				.Data = ToSettings();
		}

		/// <summary>
		/// Every animator name is stored only as its hash, so the string must match the Animator
		/// state name exactly. The points list is copied, so the settings do not share the
		/// serialized list.
		/// </summary>
		private ContestZoneSettings ToSettings()
		{
			return new ContestZoneSettings
			{
				startTime = startTime,
				activateTime = activateTime,
				contestTime = contestTime,
				endingTime = endingTime,
				repeatCount = repeatCount,
				activateObjectId = activateObject.Id.Name,
				activateAnimation = Animator.StringToHash(activateAnimationName),
				deactivateAnimation = Animator.StringToHash(deactivateAnimationName),
				timeBetweenScoreChanges = timeBetweenScoreChanges,
				pointerPerDifference = new List<uint>(pointerPerDifference),
				maxScore = maxScore,
				blockedMapAreaAnimation = Animator.StringToHash(blockedMapAreaAnimationName),
				warningAnimation = Animator.StringToHash(warningAnimationName),
				blockedAreasTeamA = blockedAreasTeamA.Select(it => it.ToSerializable()).ToList(),
				blockedAreasTeamB = blockedAreasTeamB.Select(it => it.ToSerializable()).ToList(),
			};
		}
	}
}
