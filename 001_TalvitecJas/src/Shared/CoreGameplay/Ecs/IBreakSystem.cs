using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// An execute system that may stop the rest of the server tick: the pipeline clears Break
    /// before each run and skips the remaining execute systems when the system sets it.
    /// </summary>
    public interface IBreakSystem : IExecuteSystem
    {
        bool Break { get; set; }
    }
}
