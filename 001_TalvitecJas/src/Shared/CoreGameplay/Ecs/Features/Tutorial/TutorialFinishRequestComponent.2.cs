/*
 * Empty flag component that requests the tutorial finish; it is unique in the input context.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
    [Unique]
    [Input]
    public sealed class TutorialFinishRequestComponent : IComponent
    {
    }
}
