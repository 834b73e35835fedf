/*
 * Input-context flag component with no data; only its presence marks the event.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    [Input]
    public class CheatStartGameInputEvent : IComponent
    {
    }
}
