/*
 * Event component that carries the game state that was just left.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    [Events]
    public class ExitGameStateComponent : IComponent
    {
        public GameStates state;
    }
}
