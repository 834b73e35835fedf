/*
 * Client-only component holding an ability's guideline view. GuidelineEnvironment bundles the ECS
 * contexts, a parent transform and the ability's server entity into one read-only value.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines
{
	[Client]
	public class AbilityGuidelineComponent : IComponent
	{
		public IAbilityGuideline view;
	}

	public class GuidelineEnvironment
	{
		public readonly ServerEntity AbilityServerEntity;
		public readonly Contexts EcsContexts;
		public readonly Transform Parent;

		public GuidelineEnvironment(Contexts ecsContexts, Transform parent, ServerEntity abilityServerEntity)
		{
			this.EcsContexts = ecsContexts;
			this.Parent = parent;
			this.AbilityServerEntity = abilityServerEntity;
		}
	}
}
