/*
 * Scene-placed MonoBehaviour describing one scenario participant: the name, team, faction, ordered
 * steps and path colour are serialized with the scene. The sight object, spawned character id,
 * current step index and linked client entity are runtime-only and skipped by serialization.
 */
using System;
using Cinemachine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
	public class Scenario : MonoBehaviour
	{
		public string playerName;
		public bool mainPlayer;
		[SerializeField] public Team team;
		public FactionType faction;
		[SerializeField] public ScenarioStepBehaviour[] steps;
		public Color wayColor = Color.cyan;

		[NonSerialized] public GameObject sight;
		[NonSerialized] public Maybe<CcgEntityId> spawnedCharacterId;
		[NonSerialized] public Maybe<int> currentStepIndex;
		[NonSerialized] public ClientEntity entity;

		public enum Team
		{
			None = 0,
			A = 1,
			B = 2,
		}
	}
}
