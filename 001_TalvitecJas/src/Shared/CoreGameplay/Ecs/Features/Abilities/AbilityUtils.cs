/*
 * Turns a blueprint entity into a working ability entity. It copies the ability identity and the
 * slot number when the blueprint has them, always marks the result for replication, and then
 * builds exactly one cooldown description from the blueprint's cooldown settings, if there are
 * any. The generic constraints let the same code work for any entity types that have the generated
 * component accessors.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public static class AbilityUtils
    {
        public static void CopyAbilityEssentialsTo<TBlueprint, TAbility>(
            this TBlueprint blueprint,
            TAbility ability
        ) where TBlueprint : 
                IAbilityEntity,
                ICharacterSlotNumberEntity,
                ISimpleCooldownDescriptionEntity,
                IMultipleCooldownDescriptionEntity,
                IToggleCooldownDescriptionEntity
            where TAbility : 
                IAbilityEntity,
                IReplicationEntity,
                ICharacterSlotNumberEntity,
                ICooldownDescriptionEntity,
                ISimpleCooldownDescriptionEntity,
                IMultipleCooldownDescriptionEntity,
                IToggleCooldownDescriptionEntity
        {
            // Components the blueprint lacks are skipped. Entitas-generated Add methods throw if
            // the component is already present, so the target ability entity must not have these
            // components yet.
            if (blueprint.hasAbility)
            {
                ability.AddAbility(blueprint.ability.abilityId, blueprint.ability.characterId);
            }
            if (blueprint.hasCharacterSlotNumber)
            {
                ability.AddCharacterSlotNumber(blueprint.characterSlotNumber.value);
            }

            // Replication is added whether or not any other component was copied.
            ability.AddReplication();
            CopyCooldownDescription(blueprint, ability);
        }

        private static void CopyCooldownDescription<TBlueprint, TAbility>(this TBlueprint blueprint, TAbility ability)
            where TBlueprint :
                ISimpleCooldownDescriptionEntity,
                IMultipleCooldownDescriptionEntity,
                IToggleCooldownDescriptionEntity
            where TAbility :
                ICooldownDescriptionEntity,
                ISimpleCooldownDescriptionEntity,
                IMultipleCooldownDescriptionEntity,
                IToggleCooldownDescriptionEntity
        {
            // Toggle takes priority over simple, and simple over multiple. A blueprint that has
            // both toggle and simple settings gets only a ToggleCooldownDescription. A blueprint
            // with none of the three gets no cooldown description at all.
            if (blueprint.hasToggleCooldownDescription)
            {
                ability.AddCooldownDescription(
                    new ToggleCooldownDescription(
                        blueprint.toggleCooldownDescription.cooldownTimeOnEnable.value,
                        blueprint.toggleCooldownDescription.cooldownTimeOnDisable.value
                    )
                );
            }
            else if (blueprint.hasSimpleCooldownDescription)
            {
                ability.AddCooldownDescription(
                    new SimpleCooldownDescription(
                        blueprint.simpleCooldownDescription.cooldownTime.value
                    )
                );
            }
            else if (blueprint.hasMultipleCooldownDescription)
            {
                // A multiple cooldown needs four values: cooldown time, stack size, delay and
                // whether the stacks recharge one after another.
                MultipleCooldownDescriptionComponent cooldownDescription =
                    blueprint.multipleCooldownDescription;
                ability.AddCooldownDescription(
                    new MultipleCooldownDescription(
                        cooldownDescription.cooldownTime.value,
                        cooldownDescription.stackSize.value,
                        cooldownDescription.delay.value,
                        cooldownDescription.isSequential.value
                    )
                );
            }
        }
    }
}
