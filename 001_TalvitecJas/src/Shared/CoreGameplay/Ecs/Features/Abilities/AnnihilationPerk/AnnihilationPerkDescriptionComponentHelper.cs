/*
 * Climbs from the entity with the given id through its parent links and returns the first one,
 * starting with itself, that has an annihilation perk description, or None if an id finds no
 * entity or the chain runs out of parents.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk
{
    using Talvitec.Meta.Engine.Core.Commons;

    public static class AnnihilationPerkDescriptionComponentHelper
    {
        public static Maybe<ServerEntity> GetEntityWithAnnihilationPerkDescription(
            this ServerContext serverContext,
            CcgEntityId id)
        {
            while (true)
            {
                var entity = serverContext.GetEntityWithEntityIdentity(id);

                if (entity == null)
                {
                    break;
                }

                // The starting entity is checked before its ancestors, so its own description wins
                // over a parent's.
                if (entity.hasAnnihilationPerkDescription)
                {
                    return Maybe<ServerEntity>.Some(entity);
                }

                if (!entity.hasParent)
                {
                    break;
                }

                // The parent's value is looked up as the next id on the following pass.
                id = entity.parent.Value;
            }

            return Maybe<ServerEntity>.None;
        }
    }
}
