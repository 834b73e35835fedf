/*
 * Relation kinds (neutral, union or enemy), stored as a byte.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility {
    public enum Union : byte {
        Neutral,
        Union,
        Enemy,
    }
}
