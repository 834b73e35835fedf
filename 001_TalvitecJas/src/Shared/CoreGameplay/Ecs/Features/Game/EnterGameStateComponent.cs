/*
 * Event component that carries the game state that was just entered.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    [Events]
    public class EnterGameStateComponent : IComponent
    {
        public GameStates state;
    }
}
