/*
 * Identifies what dealt damage: an optional character blueprint plus a dealer, which is either a
 * weapon blueprint (left) or an ability id (right). Instances come from the static factories, from
 * FromEntity resolving a server entity, or from ReadFrom. Value equality and hashing over both
 * fields let them serve as dictionary keys in the damage source statistics.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    public sealed class DamageSourceInfo : IEquatable<DamageSourceInfo>
    {
        /// <summary>
        /// This is empty only for weapon sources built without a character; ability and boss
        /// sources always set it.
        /// </summary>
        public readonly Maybe<BlueprintId> Character;

        public readonly Either<BlueprintId, AbilityId> Dealer;

        private DamageSourceInfo(Maybe<BlueprintId> character, Either<BlueprintId, AbilityId> dealer)
        {
            Character = character;
            Dealer = dealer;
        }

        /// <summary>
        /// Weapon sources may have no character, while ability sources always name one.
        /// </summary>
        public static DamageSourceInfo Weapon(Maybe<BlueprintId> character, BlueprintId weapon) => new DamageSourceInfo(character, Either<BlueprintId, AbilityId>.Left(weapon));
        public static DamageSourceInfo Ability(BlueprintId character, AbilityId ability) => new DamageSourceInfo(Maybe<BlueprintId>.Some(character), Either<BlueprintId, AbilityId>.Right(ability));
        /// <summary>
        /// The boss source uses the same blueprint id for both the character and the weapon slot.
        /// </summary>
        public static DamageSourceInfo Boss() => new DamageSourceInfo(Maybe<BlueprintId>.Some(BlueprintId.ValueOf("boss")), Either<BlueprintId, AbilityId>.Left(BlueprintId.ValueOf("boss")));

        /// <summary>
        /// Checks run in a fixed order and the first match wins: the entity's own ability, then an
        /// ability that activated it, then a parent related to an ability, then a weapon, then the
        /// boss marker. An entity with both an ability and a weapon is therefore reported as an
        /// ability.
        /// </summary>
        public static DamageSourceInfo FromEntity(Contexts contexts, CcgActorId actorId, CcgEntityId damageSourceEntityId)
        {
            var srvCtx = contexts.server;
            // The source id is expected to name an existing server entity, because its components
            // are read directly.
            var damageSourceEntity = srvCtx.GetEntityWithEntityIdentity(damageSourceEntityId);

            if (damageSourceEntity.hasAbility)
            {
                var ability = damageSourceEntity.ability;

                return Ability(ability.characterId, ability.abilityId);
            }

            if (damageSourceEntity.hasActivateByAbility)
            {
                var abilityActivator = damageSourceEntity.activateByAbility;
                return Ability(abilityActivator.characterId, abilityActivator.abilityId);
            }

            if (damageSourceEntity.hasParent)
            {
                // A missing parent, or a parent not related to an ability, falls through to the
                // weapon and boss checks.
                var parent = srvCtx.GetEntityWithEntityIdentity(damageSourceEntity.parent.Value);
                if (parent != null && parent.hasRelatedToAbility)
                {
                    var relatedToAbilityEntity = parent.relatedToAbility;
                    return Ability(relatedToAbilityEntity.characterId, relatedToAbilityEntity.abilityId);
                }
            }

            if (damageSourceEntity.hasWeapon)
            {
                var weapon = damageSourceEntity.weapon;
                return Weapon(weapon.characterIdOpt, weapon.id);
            }

            if (damageSourceEntity.hasBigTurretBoss)
            {
                return Boss();
            }

            // Any other source throws, and the message includes an entity dump to help diagnosis.
            var entityDump = LogUtils.DumpSignificantEntity(srvCtx, damageSourceEntity);
            throw new ArgumentException($"Unsupported damage source! Damage source should be weapon or ability. {entityDump}");
        }

        public static DamageSourceInfo ReadFrom(IDataReader reader)
        {
            // The read order is a presence flag, then the character string if the flag is set,
            // then a weapon flag, then one id string. The id is read as a blueprint id when the
            // weapon flag is set and as an ability id otherwise.
            var character = reader.ReadBool() ? Maybe<BlueprintId>.Some(BlueprintId.ValueOf(reader.ReadString())) : Maybe<BlueprintId>.None;
            var isWeapon = reader.ReadBool();
            var id = reader.ReadString();

            return new DamageSourceInfo(character, isWeapon ? Either<BlueprintId, AbilityId>.Left(BlueprintId.ValueOf(id)) : Either<BlueprintId, AbilityId>.Right(new AbilityId(id)));
        }

        /// <summary>
        /// Writes the layout ReadFrom reads.
        /// </summary>
        public void WriteTo(IDataWriter writer)
        {
            // The presence flag comes from TryGet, and the character string is written only when
            // present, matching the optional read.
            writer.WriteBool(Character.TryGet(out var character));
            if (Character.HasValue)
            {
                writer.WriteString(character.Value);
            }

            bool isWeapon = Dealer.TryGetLeft(out var weaponId);
            writer.WriteBool(isWeapon);
            // GetRight is reached only when the dealer is not a weapon, so exactly one id string
            // is written either way.
            writer.WriteString(isWeapon ? weaponId.Value : Dealer.GetRight().Value);
        }

        public override string ToString()
        {
            string typeDescription;
            string idDescription;
            // The output has the form DamageSourceInfo: {Weapon: `id`; Character: `character`;},
            // with Ability in place of Weapon for ability dealers.
            if (Dealer.TryGetLeft(out var weaponId))
            {
                typeDescription = "Weapon";
                idDescription = weaponId.ToString();
            }
            else
            {
                var abilityId = Dealer.GetRight();
                typeDescription = "Ability";
                idDescription = abilityId.ToString();
            }

            return $"{nameof(DamageSourceInfo)}: {{{typeDescription}: `{idDescription}`; Character: `{Character}`;}}";
        }

        public bool Equals(DamageSourceInfo? other)
        {
            // This null check goes through the overloaded operator, which settles it inside
            // object.Equals without calling back into this method.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both fields must match, so the same weapon used by two different characters gives
            // two distinct keys.
            return Equals(Character, other.Character) && Dealer.Equals(other.Dealer);
        }

        public override bool Equals(object? obj)
        {
            return ReferenceEquals(this, obj) || obj is DamageSourceInfo other && Equals(other);
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal instances produce equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Character, Dealer);
        }

        /// <summary>
        /// Static object.Equals handles null on either side before calling the override, so two
        /// nulls compare equal and one null compares unequal.
        /// </summary>
        public static bool operator ==(DamageSourceInfo? left, DamageSourceInfo? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(DamageSourceInfo? left, DamageSourceInfo? right)
        {
            return !Equals(left, right);
        }
    }
}
