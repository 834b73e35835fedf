/*
 * Declares the six Input-context components whose fields the InputEntity accessors read and write.
 * Each field matches a parameter of the Add and Replace methods on InputEntity, in the same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
  [Input]
  public class SpawnCharacterFromDropTeamSlotEvent : IComponent
  {
    public int slotNumber;
    public int spawnPointNumber;
  }
}

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial
{
  [Input]
  public class TutorialFinishRequestComponent : IComponent
  {
  }
}

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
  /// <summary>
  /// Unique: at most one entity in the Input context should carry this flag at a time.
  /// </summary>
  [Input, Unique]
  public class CheatStartGameInputEvent : IComponent
  {
  }
}

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events
{
  [Input]
  [Internal]
  public class UpdatePlayerAbilityInputEvent : IComponent
  {
    public AbilityInputEvent Ability;
  }

  [Input]
  [Internal]
  public class UpdatePlayerInputEvent : IComponent
  {
    /// <summary>
    /// Move and Look are two-axis values. The seven bools after them are flags that
    /// AddUpdatePlayerInputEvent takes in this same order.
    /// </summary>
    public Vector2 Move;
    public Vector2 Look;

    public bool Fire;
    public bool Reload;
    public bool SwitchTargetLockMode;
    public bool NextTarget;
    public bool PreviousTarget;
    public bool Ability;

    public bool LookTouched;
  }

  [Input]
  [Internal]
  public class UpdatePlayerPetalsInputEvent : IComponent
  {
    public SwitchedWeaponsInputsEvent SwitchedWeapons;
  }
}
