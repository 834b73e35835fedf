/*
 * Verdict from a process handler: continue the process or terminate it.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes {
    public enum ProcessState {
        Continue,
        Terminate,
    }
}
