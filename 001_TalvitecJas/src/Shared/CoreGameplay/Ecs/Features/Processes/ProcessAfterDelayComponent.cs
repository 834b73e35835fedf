/*
 * Optional countdown in seconds before an after-phase process starts running.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    [Client, Server]
    public class ProcessAfterDelayComponent : ProcessDelayComponentBase
    {
    }
}
