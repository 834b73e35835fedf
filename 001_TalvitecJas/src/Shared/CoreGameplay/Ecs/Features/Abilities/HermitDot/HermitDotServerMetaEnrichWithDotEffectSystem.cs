/*
 * Copies hermit settings onto entities as they spawn. If the meta has weapon settings, the entity
 * receives the accumulation threshold; only otherwise does a character with character settings
 * receive its instant damage amount, so one call never sets both. Each value is read from the
 * config description at the entity's level and perk levels. The meta value is used when the
 * description yields nothing for that attribute.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotServerMetaEnrichWithDotEffectSystem : ISpawnEnrichSystem
    {
        private readonly JasGameConfig _gameConfig;

        public HermitDotServerMetaEnrichWithDotEffectSystem(JasGameConfig gameConfig)
        {
            _gameConfig = gameConfig;
        }

        public void EnrichEntity(Contexts contexts, MetaEntity meta, ServerEntity entity)
        {
            if (meta.hasHermitDotWeaponSettings)
            {
                CopyWeaponSettings(meta, entity);
                return;
            }

            if (meta.hasHermitDotCharacterSettings)
            {
                CopyCharacterSettings(meta, entity);
            }
        }

        private void CopyCharacterSettings(MetaEntity meta, ServerEntity character)
        {
            var characterComponent = character.character;

            HermitDotCharacterSettings hermit = character.GetOrAdd<HermitDotCharacterSettings>();
            CharacterDescription description = _gameConfig.Characters[characterComponent.id];
            // Example: if the description yields 120 for HermitDotInstantDamage at this level, the
            // amount is 120; if it yields nothing, the meta amount is kept.
            hermit.instantDamageAmount.value = description
                .GetActualValue(
                    characterComponent.level,
                    characterComponent.perksLevels,
                    MetaPredefinedAttributes.Character.HermitDotInstantDamage)
                .Map(value => (uint)value.AsInt())
                .GetOrElse(meta.hermitDotCharacterSettings.instantDamageAmount.value);
        }

        private void CopyWeaponSettings(MetaEntity meta, ServerEntity weapon)
        {
            var weaponComponent = weapon.weapon;

            HermitDotWeaponSettings hermit = weapon.GetOrAdd<HermitDotWeaponSettings>();
            WeaponDescription description = _gameConfig.Weapons[weaponComponent.id];
            // The threshold is resolved the same way from the weapon description, falling back to
            // the meta threshold.
            hermit.incomingDamageAccumulationThreshold.value = description
                .GetActualValue(
                    weaponComponent.level,
                    weaponComponent.perksLevels,
                    MetaPredefinedAttributes.Weapon.HermitDotThreshold)
                .Map(value => (uint)value.AsInt())
                .GetOrElse(meta.hermitDotWeaponSettings.incomingDamageAccumulationThreshold.value);
        }
    }
}
