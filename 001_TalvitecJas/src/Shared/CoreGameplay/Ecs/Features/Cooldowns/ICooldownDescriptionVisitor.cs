/*
 * Visitor over the three cooldown description types, covariant in its result type.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns {
    public interface ICooldownDescriptionVisitor<out T> {
        T Visit(SimpleCooldownDescription cooldown);
        T Visit(MultipleCooldownDescription cooldown);
        T Visit(ToggleCooldownDescription cooldown);
    }
}
