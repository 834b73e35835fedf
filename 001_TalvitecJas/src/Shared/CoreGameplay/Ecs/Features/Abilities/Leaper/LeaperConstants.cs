/*
 * Integer ids 1 and 2 that tell a leaper's collision-damage sub-ability apart from its area-damage
 * sub-ability.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper {
    public static class LeaperConstants {
        public const int CollisionDamageSubAbility = 1;
        public const int AoeDamageSubAbility = 2;
    }
}
