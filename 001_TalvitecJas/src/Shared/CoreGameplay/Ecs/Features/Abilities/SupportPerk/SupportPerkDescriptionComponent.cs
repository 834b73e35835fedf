/*
 * Server-only component with two regeneration values for a support perk.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk
{
	[Server]
	public class SupportPerkDescriptionComponent : IComponent
	{
		public float regenerationOnStack;
		public float regeneration;
	}
}
