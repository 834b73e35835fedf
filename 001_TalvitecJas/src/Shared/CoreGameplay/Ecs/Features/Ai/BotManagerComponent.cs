/*
 * Unique component holding the context's single bot manager reference.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Unique]
    [ServiceLocator]
    public sealed class BotManagerComponent : IComponent
    {
        public IBotManager manager;
    }
}
