/*
 * Walks from the given entity up through its parent links and returns the first entity that has a
 * support perk description. It returns None when an id resolves to no entity, or when a parentless
 * entity lacks the description.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk
{
	public static class SupportPerkDescriptionComponentHelper
	{
		public static Maybe<ServerEntity> GetEntityWithSupportPerkDescription(this ServerContext serverContext, CcgEntityId id)
		{
			while (true)
			{
				var entity = serverContext.GetEntityWithEntityIdentity(id);
				if (entity == null)
				{
					break;
				}

				if (entity.hasSupportPerkDescription)
				{
					return Maybe<ServerEntity>.Some(entity);
				}

				if (!entity.hasParent)
				{
					break;
				}

				id = entity.parent.Value;
			}

			return Maybe<ServerEntity>.None;
		}
	}
}
