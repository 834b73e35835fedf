/*
 * Builds a server weapon entity for a character slot, reporting failure as a Left message and
 * success as a Right that wraps the new weapon. Config is looked up by blueprint id, and an
 * optional asset remap picks the key for the meta-definition lookup. Only after both lookups
 * succeed is an id taken and the entity created under its parent. The entity then gets weapon,
 * slot, damage, optional multi-target, meta-reference and optional ability-activation components,
 * with the shared ones registered for replication.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities {
    public static class SrvWeaponCompanion {
        /// <summary>
        /// Activation value passed to AddActivateByAbility when the slot's trigger is
        /// AbilityActivation.
        /// </summary>
        public const int AbilityWeaponPlayerActivation = 1;

        /// <summary>
        /// Activation value used for WeaponLike triggers and for any other trigger kind.
        /// </summary>
        public const int AbilityWeaponGameLogicActivation = -1;

        private static readonly ILog Log = LogManager.CreateLog(typeof(SrvWeaponCompanion));

        public static Either<string, SrvWeapon> CreateServerCharacterWeapon(this Contexts contexts,
                JasGameConfig gameConfig,
                ServerEntity parent,
                IEntityIdentityFactory idFactory,
                BlueprintId weaponMetaId,
                int level,
                IReadOnlyDictionary<int, int> perksLevels,
                SlotNumber characterWeaponSlot) {
            // A missing config entry fails before anything is created.
            if (!gameConfig.Weapons.TryGetValue(weaponMetaId, out var description)) {
                return Either<string, SrvWeapon>.Left(
                    $"Can't create weapon because it config not specified (weapon_blueprint_id={weaponMetaId.Value})");
            }

            // Without a remap, the weapon's own blueprint id is the meta lookup key; the weapon
            // component below still records the original weaponMetaId either way.
            if (!description.AssetRemap.TryGet(out var weaponMetaModelId)) {
                weaponMetaModelId = weaponMetaId.Value;
            }

            var weaponMetaDefinitions = contexts.meta.GetEntitiesWithWeaponMetaDefinitions(BlueprintId.ValueOf(weaponMetaModelId));
            if (weaponMetaDefinitions == null || weaponMetaDefinitions.Count == 0) {
                return Either<string, SrvWeapon>.Left(
                    $"Can't create weapon because weapon core-to-meta definitions not found (weapon_blueprint_id={weaponMetaId.Value})");
            }

            var metaWeapon = weaponMetaDefinitions.First();
            // With several definitions, the one the enumeration yields first is used and a warning
            // is logged.
            if (weaponMetaDefinitions.Count > 1) {
                Log.Warn($"More that one weapon definition was found. First will ues (weapon_id={weaponMetaId.Value})");
            }

            // The id is drawn only after every lookup has passed, so failed calls consume no ids.
            var id = idFactory.Next();
            var metaW = metaWeapon.weaponMetaDefinitions;
            var weapon = contexts.server.CreateWithParent(id, parent);
            // Records the parent's character blueprint when the parent has one, otherwise None.
            weapon.AddWeapon(weaponMetaId, parent.hasCharacter ? Maybe.Some(parent.character.id) : Maybe<BlueprintId>.None,
                level,
                perksLevels);
            weapon.AddCharacterSlotNumber((uint)characterWeaponSlot.Number);
            var replication = weapon.AddReplication();
            // Damage comes from the config for this level and perk set, then is stored as an
            // unsigned override.
            var overwriteDamage = description.GetActualValue(level, perksLevels, metaW.DamageAttribute());
            weapon.AddSrvOverwriteDamage((uint)overwriteDamage);
            var maybeOverwriteMultipleTargets =
                description.GetActualValue(level, perksLevels, metaW.MultipleTargetsAttribute());
            // Only a value above 1 adds the multiple-targets component and its replication; when
            // the value is absent or equal to 1, neither is added.
            if (maybeOverwriteMultipleTargets.TryGet(out var overwriteMultipleTargets) && overwriteMultipleTargets > 1) {
                weapon.AddWeaponMultipleTargets(overwriteMultipleTargets);
                weapon.AddReplication<WeaponMultipleTargetsComponent>();
            }

            weapon.AddMetaRef(metaWeapon.metaId.value);
            replication.Add<MetaRef>();

            // Activation by ability needs all four: a character on the parent, its config, a
            // matching slot and a trigger on that slot; if any is missing, the weapon is left
            // without it.
            if (parent.hasCharacter && gameConfig.Characters.TryGetValue(parent.character.id, out var characterDescription) &&
                characterDescription.FindAnySlot(characterWeaponSlot).TryGet(out var slot) &&
                slot.AbilityTrigger.TryGet(out var trigger)) {
                // For example, AbilityActivation gives 1, WeaponLike gives -1, and any unlisted
                // kind also falls back to -1.
                var weaponTrigger = trigger switch {
                    AbilityTriggerKind.AbilityActivation => AbilityWeaponPlayerActivation,
                    AbilityTriggerKind.WeaponLike => AbilityWeaponGameLogicActivation,
                    _ => AbilityWeaponGameLogicActivation,
                };
                weapon.AddActivateByAbility(weaponTrigger, new AbilityId(characterDescription.AbilityId.Value),
                    parent.character.id);
            }

            // Registers the remaining components for replication; MetaRef and the optional
            // multi-target component were registered above.
            replication.Add<OwnerIdComponent>();
            replication.Add<ParentComponent>();
            replication.Add<EntityIdentityComponent>();
            replication.Add<WeaponComponent>();
            replication.Add<CharacterSlotNumberComponent>();

            return Either<string, SrvWeapon>.Right(new SrvWeapon(weapon));
        }
    }
}
