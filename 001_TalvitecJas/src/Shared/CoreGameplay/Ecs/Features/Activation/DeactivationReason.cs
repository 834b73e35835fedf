namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation {
    /// <summary>
    /// Interrupted is 3, which equals Auto | Manual (1 | 2). A bitwise test for either flag
    /// therefore also matches Interrupted, so compare with == to tell them apart.
    /// </summary>
    public enum DeactivationReason : byte {
        /// <summary>
        /// Деактивация произошла автоматически из-за закончившейся энергии, времени, и тд.
        /// </summary>
        Auto = 1 << 0,

        /// <summary>
        /// Деактивация произошла по запросу игрока.
        /// </summary>
        Manual = 1 << 1,
        
        /// <summary>
        /// Деактивация была прервана (какой либо другой активацией), тк была реактивация до задержки деактивации
        /// </summary>
        Interrupted = 3,
    }
}
