/*
 * Builds one-line debug descriptions of entities for logs, listing whichever of character, weapon,
 * ability, identity, owner, parent and dead are present, plus any extra strings. Both public
 * overloads produce the same text; the entity-first one only swaps the argument order. A
 * per-thread StringBuilder is reused, so each thread has its own buffer, and the result is copied
 * out with ToString before returning.
 */
using Entitas;
using JetBrains.Annotations;
using System;
using System.Text;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging
{
    public static class LogUtils
    {
        [ThreadStatic]
        private static StringBuilder _stringBuilder;

        [PublicAPI]
        public static string DumpSignificantEntity<TEntity>(this TEntity entity, IUniversalContext<TEntity> context, params string[] extraData)
            where TEntity : class, IEntity, IEntityIdentityEntity, IParentEntity, IOwnerIdEntity, ITeamEntity, IWeaponEntity, ICharacterEntity, IDeadEntity, IAbilityEntity

        {
            return DumpSignificantEntity(context, entity, extraData);
        }

        public static string DumpSignificantEntity<TEntity>(this IUniversalContext<TEntity> context, TEntity entity, params string[] extraData)
            where TEntity : class, IEntity, IEntityIdentityEntity, IParentEntity, IOwnerIdEntity, ITeamEntity, IWeaponEntity, ICharacterEntity, IDeadEntity, IAbilityEntity
        {
            // Cleared on each call because the builder is shared by every call on the same thread.
            StringBuilder stringBuilder = _stringBuilder ??= new StringBuilder();
            stringBuilder.Clear();

            stringBuilder.Append("(");
            if (entity.hasCharacter)
            {
                stringBuilder.Append("character=" + entity.character.id.Value);
                stringBuilder.Append(",");
            }

            if (entity.hasWeapon)
            {
                stringBuilder.Append("weapon=" + entity.weapon.id.Value);
                stringBuilder.Append(",");
            }

            if (entity.hasAbility)
            {
                stringBuilder.Append("ability=" + entity.ability.abilityId.Value);
                stringBuilder.Append(",");
            }

            if (entity.hasEntityIdentity)
            {
                stringBuilder.Append(string.Format("id={0}", entity.entityIdentity.value));
                stringBuilder.Append(",");
            }

            if (entity.hasOwnerId)
            {
                stringBuilder.Append(string.Format("owner_id={0}", entity.ownerId.Value));
                stringBuilder.Append(",");
            }

            if (entity.hasParent)
            {
                // The parent is resolved through the context. A found parent is summarised by
                // GetShortDescription; otherwise the raw parent id is printed inside
                // (null,id=...).
                TEntity parentEntity = context.FindEntity(entity.parent.Value);
                if (parentEntity != null)
                    stringBuilder.Append("parent=" + parentEntity.GetShortDescription());
                else
                    stringBuilder.Append(string.Format("parent=(null,id={0})", entity.parent.Value));
                stringBuilder.Append(",");
            }

            if (entity.hasDead)
            {
                stringBuilder.Append("dead,");
            }

            // Extra strings are appended verbatim in order, each followed by a comma; a null array
            // is allowed.
            if (extraData != null && extraData.Length > 0)
            {
                foreach (string data in extraData)
                {
                    stringBuilder.Append(data);
                    stringBuilder.Append(',');
                }
            }


            // Every field ends with a comma, so the last character is overwritten to close the
            // bracket. Example: character 5, id 12 and dead gives (character=5,id=12,dead). With
            // nothing present the builder holds only the opening bracket, which becomes ) on its
            // own.
            stringBuilder[stringBuilder.Length - 1] = ')';
            return stringBuilder.ToString();
        }

        private static string GetShortDescription<TEntity>(this TEntity entity) where TEntity : class, IEntity, IEntityIdentityEntity, IParentEntity, IOwnerIdEntity, ITeamEntity, IWeaponEntity, ICharacterEntity 
        {
            // Character wins over weapon when both are present. The entity identity is read
            // without a hasEntityIdentity check, and any other entity yields unknown.
            if (entity.hasCharacter)
                return string.Format("(character={0},id={1})", entity.character.id.Value, entity.entityIdentity.value);
            if (entity.hasWeapon)
                return string.Format("(weapon={0},id={1})", entity.weapon.id.Value, entity.entityIdentity.value);
            return "unknown";
        }
    }
}
