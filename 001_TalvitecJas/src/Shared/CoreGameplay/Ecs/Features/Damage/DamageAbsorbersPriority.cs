/*
 * Priority values for damage absorbers: extra health 500, passive shield 1000, energy shield 2000.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage {
    public static class DamageAbsorbersPriority {
        public const int ExtraHealth = 500;
        public const int PassiveShield = 1_000;
        public const int EnergyShield = 2_000;
    }
}
