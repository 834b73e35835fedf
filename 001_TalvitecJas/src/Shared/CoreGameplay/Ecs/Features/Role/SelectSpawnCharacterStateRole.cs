using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    /// <summary>
    /// Состояние "Выбор юнита для спавна"
    /// </summary>
    [Client]
    public class SelectSpawnCharacterStateRoleComponent : IComponent { }

    /// <summary>
    /// One-shot events on the events context, raised when the spawn selection role is entered or
    /// left.
    /// </summary>
    [Events]
    public class SelectSpawnCharacterStateRoleEnterComponent : IComponent { }
    
    [Events]
    public class SelectSpawnCharacterStateRoleExitComponent : IComponent { }
}
