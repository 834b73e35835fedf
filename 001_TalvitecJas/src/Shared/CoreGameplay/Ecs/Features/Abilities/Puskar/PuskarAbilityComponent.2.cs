/*
 * Config component with thirteen settings for a timed ability: duration and cooldown, periodic
 * self damage with a minimum health percent, and a zone's height, radius, actual radius and radius
 * speed. It also holds zone damage and a zone speed factor, a vampiring factor and an effect name.
 * It is replicated in Public and Interpolation, and the Constructor list follows declaration
 * order.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(
        nameof(Duration),
        nameof(Cooldown),
        nameof(SelfDamageTickTime),
        nameof(SelfDamageAmountPerTick),
        nameof(MinHealthPercent),
        nameof(ZoneHeight),
        nameof(ZoneRadius),
        nameof(ActualZoneRadius),
        nameof(ZoneRadiusSpeed),
        nameof(ZoneDamage),
        nameof(ZoneSpeedFactor),
        nameof(VampiringFactor),
        nameof(Vfx)
    )]
    [Replicate("Public", "Interpolation")]
    public class PuskarAbilityComponent
    {
        public FloatField Duration;
        public FloatField Cooldown;
        public FloatField SelfDamageTickTime;
        public UintField SelfDamageAmountPerTick;
        public FloatField MinHealthPercent;
        public FloatField ZoneHeight;
        public FloatField ZoneRadius;
        public FloatField ActualZoneRadius;
        public FloatField ZoneRadiusSpeed;
        /// <summary>
        /// Zone damage is a float field, while the self damage per tick is unsigned, so the two
        /// damage values are typed differently.
        /// </summary>
        public FloatField ZoneDamage;
        public FloatField ZoneSpeedFactor;
        public FloatField VampiringFactor;
        public StringField Vfx;
    }
}
