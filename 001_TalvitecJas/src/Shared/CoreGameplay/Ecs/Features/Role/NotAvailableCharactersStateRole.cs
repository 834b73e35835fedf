/*
 * Client flag for the "no characters available" state, plus event components that mark entry into
 * it and exit from it.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    /// <summary>
    /// Состояние "Нет доступных юнитов"
    /// </summary>
    [Client]
    public class NotAvailableCharactersStateRoleComponent : IComponent { }

    [Events]
    public class NotAvailableCharactersStateRoleEnterComponent : IComponent { }
    
    [Events]
    public class NotAvailableCharactersStateRoleExitComponent : IComponent { }
}
