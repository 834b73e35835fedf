/*
 * Client flag for the controlled-character state, plus event components that mark entry into it
 * and exit from it.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    /// <summary>
    /// Состояние "Пилотируем юнита"
    /// </summary>
    [Client]
    public class ControlledCharacterStateRoleComponent : IComponent { }

    [Events]
    public class ControlledCharacterStateRoleEnterComponent : IComponent { }
    
    [Events]
    public class ControlledCharacterStateRoleExitComponent : IComponent { }
}
