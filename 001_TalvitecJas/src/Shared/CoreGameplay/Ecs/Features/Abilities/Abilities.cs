/*
 * Holds one shared AbilityId for each ability that gameplay code refers to by name, so callers
 * compare against these fields instead of building ids from strings. AbilityId compares without
 * regard to case, so the mixed casing of these strings (some snake_case, some PascalCase) has no
 * effect on matching.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [UsedImplicitly]
    public static class Abilities
    {
        public static readonly AbilityId Jump = new AbilityId("jump");

        public static readonly AbilityId ActiveShield = new AbilityId("ActiveShield");

        public static readonly AbilityId Puskar = new AbilityId("puskar");

        public static readonly AbilityId Dummy = new AbilityId("Dummy");
        public static readonly AbilityId Leaper = new AbilityId("Leaper");
        public static readonly AbilityId DropItemTurret = new AbilityId("DropItemTurret");
        public static readonly AbilityId DropItemWallShield = new AbilityId("DropItemWallShield");
        public static readonly AbilityId Invisibility = new AbilityId("Invisibility");

        public static readonly AbilityId Swarm = new AbilityId("swarm");

        public static readonly AbilityId UltraShield = new AbilityId("ultra_shield");
        public static readonly AbilityId TransportMode = new AbilityId("transport_mode");

        public static readonly AbilityId Hank = new AbilityId("hank");
        
        /// <summary>
        /// Ids of passive abilities are grouped here, but they are ordinary AbilityId values and
        /// compare the same way as the ones above.
        /// </summary>
        public static class Passive
        {
            public static readonly AbilityId HermitDot = new AbilityId("hermit_dot");
        }
    }
}
