/*
 * Implements IAiController for a scenario participant without running any AI logic of its own.
 * InitializeAi only stores what it receives, and Enable/Disable only flip a flag. Completion is
 * reported by reading the finished flag of the scenario component on the entity that the Scenario
 * is linked to.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
	public class ScenarioAiController : IAiController
	{
		public readonly Scenario Scenario;

		public Contexts Contexts { get; private set; }
		public ClientEntity Entity { get; private set; }
		public BundleSnapshot CustomData { get; private set; }
		/// <summary>
		/// The holder passed to InitializeAi is not stored; this property always yields None.
		/// </summary>
		public Maybe<global::Services.ResourcesStorageService.IResourceHolder> ResourceHolder => Maybe<global::Services.ResourcesStorageService.IResourceHolder>.None;
		public bool IsEnabled { get; private set; }

		public ScenarioAiController(Scenario scenario)
		{
			Scenario = scenario;
		}

		public void InitializeAi(
			Contexts contexts,
			ClientEntity entity,
			BundleSnapshot customData,
			Maybe<global::Services.ResourcesStorageService.IResourceHolder> resourceHolder)
		{
			Contexts = contexts;
			Entity = entity;
			CustomData = customData;
		}

		public void EnableAi()
		{
			IsEnabled = true;
		}

		public void DisableAi()
		{
			IsEnabled = false;
		}

		/// <summary>
		/// Intentionally empty per-frame update, so enabling this controller changes only
		/// IsEnabled.
		/// </summary>
		public void UpdateAi(float time)
		{
		}

		public bool IsScenarioFinished()
		{
			// Returns false until the Scenario has an entity linked, so a participant that has not
			// started reads as unfinished.
			return Scenario.entity != null && Scenario.entity.scenario.isFinished;
		}
	}
}
