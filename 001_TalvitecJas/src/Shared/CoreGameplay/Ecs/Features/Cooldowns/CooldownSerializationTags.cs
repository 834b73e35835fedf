/*
 * Byte tags that mark each cooldown kind and its description when serialized. The values 1 through
 * 6 must stay unique, and the writer and the reader must agree on them.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns {
    public static class CooldownSerializationTags {
        public const byte SimpleCooldownTag = 1;
        public const byte SimpleCooldownDescriptionTag = 2;
        
        public const byte ComposedCooldownTag = 3;
        public const byte ComposedCooldownDescriptionTag = 4;
        
        public const byte ToggleCooldownTag = 5;
        public const byte ToggleCooldownDescriptionTag = 6;
    }
}
