/*
 * Puskar ability settings held as one component on both client and server entities, built on
 * AutoReplicationBase. The constructor creates each field with the Float, Uint or String
 * factories, and the companion extension creates the component, attaches it to a client entity and
 * then writes the configured values. actualZoneRadius is the runtime radius that the server radius
 * system grows toward zoneRadius during activation and resets to 0 when the ability is
 * deactivated.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    [Client]
    [Server]
    public class PuskarAbilityComponent : AutoReplicationBase
    {
        public FloatField duration;
        public FloatField cooldown;
        public FloatField selfDamageTickTime;
        public UintField selfDamageAmountPerTick;
        public FloatField minHealthPercent;
        public FloatField zoneHeight;
        public FloatField zoneRadius;
        /// <summary>
        /// Not a config value: AddPuskarAbility never assigns it, and
        /// ServerPuskarAbilityRadiusSystem moves it toward zoneRadius.
        /// </summary>
        public FloatField actualZoneRadius;
        public FloatField zoneRadiusSpeed;
        public FloatField zoneDamage;
        public FloatField zoneSpeedFactor;
        public FloatField vampiringFactor;
        public StringField vfx;

        public PuskarAbilityComponent()
        {
            duration = Float();
            cooldown = Float();
            selfDamageTickTime = Float();
            selfDamageAmountPerTick = Uint();
            minHealthPercent = Float();
            zoneHeight = Float();
            zoneRadius = Float();
            actualZoneRadius = Float();
            zoneRadiusSpeed = Float();
            zoneDamage = Float();
            zoneSpeedFactor = Float();
            vampiringFactor = Float();
            vfx = String();
        }
    }

    public static class PuskarAbilityComponentCompanion
    {
        /// <summary>
        /// The parameter order differs from the field order (minHealthPercent comes after
        /// zoneSpeedFactor), so positional callers must follow this signature.
        /// </summary>
        public static void AddPuskarAbility(this ClientEntity entity, float duration, float cooldown, float selfDamageTickTime, uint selfDamageAmountPerTick,
            float zoneHeight, float zoneRadius, float zoneRadiusSpeed, float zoneDamage, float zoneSpeedFactor, 
            float minHealthPercent, float vampiringFactor, string vfx)
        {
            var component = entity.CreateComponent<PuskarAbilityComponent>(ClientComponentsLookup.PuskarAbility);
            // The component is attached before its values are written, and those values are
            // assigned to the fields it already holds.
            entity.AddComponent(ClientComponentsLookup.PuskarAbility, component);
            component.duration.value = duration;
            component.cooldown.value = cooldown;
            component.selfDamageTickTime.value = selfDamageTickTime;
            component.selfDamageAmountPerTick.value = selfDamageAmountPerTick;
            component.zoneHeight.value = zoneHeight;
            component.zoneRadius.value = zoneRadius;
            component.zoneRadiusSpeed.value = zoneRadiusSpeed;
            component.zoneDamage.value = zoneDamage;
            component.zoneSpeedFactor.value = zoneSpeedFactor;
            component.minHealthPercent.value = minHealthPercent;
            component.vampiringFactor.value = vampiringFactor;
            component.vfx.value = vfx;
        }
    }
}
