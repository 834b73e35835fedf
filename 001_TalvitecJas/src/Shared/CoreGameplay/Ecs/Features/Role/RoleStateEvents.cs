/*
 * Six empty role-state event components: an enter and an exit for each of three role states. Each
 * reports its state only through the explicit ComponentRole member of IRoleStateComponent, so code
 * reading that value must go through the interface, not the class.
 */
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
  /// <summary>
  /// The enter and exit types for one state differ only in their interface,
  /// IEnterRoleStateComponent or IExitRoleStateComponent, so both return ControlledCharacter.
  /// </summary>
  [Event(EventTarget.Self)] [Shared] public class ControlledCharacterStateRoleEnterComponent : IEnterRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.ControlledCharacter; }
  [Event(EventTarget.Self)] [Shared] public class ControlledCharacterStateRoleExitComponent : IExitRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.ControlledCharacter; }
  /// <summary>
  /// Both NotAvailableCharacters classes return the same role value.
  /// </summary>
  [Event(EventTarget.Self)] [Shared] public class NotAvailableCharactersStateRoleEnterComponent : IEnterRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.NotAvailableCharacters; }
  [Event(EventTarget.Self)] [Shared] public class NotAvailableCharactersStateRoleExitComponent : IExitRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.NotAvailableCharacters; }
  [Event(EventTarget.Self)] [Shared] public class SelectSpawnCharacterStateRoleEnterComponent : IEnterRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.SelectSpawnCharacter; }
  [Event(EventTarget.Self)] [Shared] public class SelectSpawnCharacterStateRoleExitComponent : IExitRoleStateComponent { Role.CoreGameplayRoleState IRoleStateComponent.ComponentRole => Role.CoreGameplayRoleState.SelectSpawnCharacter; }
}
