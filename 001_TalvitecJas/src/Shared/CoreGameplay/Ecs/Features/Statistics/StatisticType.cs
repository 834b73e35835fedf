/*
 * Statistic kinds: kill, death, assist, damage and capture.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics {
    public enum StatisticType {
        Kill,
        Death,
        Assist,
        Damage,
        Capture
    }
}
