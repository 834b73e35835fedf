/*
 * Behaviour tree action that holds the fire input until each weapon in the listed slots has fired
 * nShotsToWait more shots than at the start. The first update finds the weapons and records their
 * shot counts, and later updates compare against those counts. On success the state is cleared, so
 * the next run records fresh counts.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  /// <remarks>This action will keep first input on while it is running</remarks>
  public class AiWaitForNShoots : AiEcsActionBase
  {
    [UsedImplicitly]
    public int nShotsToWait;

    [UsedImplicitly]
    public int[] weaponSlots;

    /// <summary>
    /// Starting counts, kept in the same order as _weapons. A weapon without a shotsCount component
    /// counts as 0.
    /// </summary>
    private readonly List<uint> _startingShotCounts = new List<uint>();
    private List<ClientEntity> _weapons;

    private bool IsStarted => _weapons != null;

    protected override TaskStatus OnEcsActionUpdate()
    {
      if (weaponSlots.Length == 0)
      {
        return TaskStatus.Failure;
      }

      if (!IsStarted && !Prepare())
      {
        return TaskStatus.Failure;
      }

      InputUtils.SetInputFire(entity, true);

      if (!IsCompleted())
      {
        return TaskStatus.Running;
      }

      CleanUp();

      return TaskStatus.Success;
    }

    private void CleanUp()
    {
      _weapons = null;
      _startingShotCounts.Clear();
    }

    private bool Prepare()
    {
      _startingShotCounts.Clear();

      _weapons = AiBossTurretMultiTargetAim.FindWeapons(contexts.client, entity, weaponSlots);

      // Fails and stays unstarted unless a weapon is found for every slot, so the next update
      // searches again.
      if (_weapons.Count != weaponSlots.Length)
      {
        _weapons = null;

        return false;
      }

      foreach (var weapon in _weapons)
      {
        var shotCount = weapon.hasShotsCount ? weapon.shotsCount.value : 0U;

        _startingShotCounts.Add(shotCount);
      }

      return true;
    }

    private bool IsCompleted()
    {
      for (var index = 0; index < _weapons.Count; index++)
      {
        var weapon = _weapons[index];
        var shotCount = weapon.hasShotsCount ? weapon.shotsCount.value : 0U;

        // With starting counts 3 and 7 and nShotsToWait 2, completion needs at least 5 and 9
        // shots.
        if (_startingShotCounts[index] + nShotsToWait > shotCount)
        {
          return false;
        }
      }

      return true;
    }
  }
}
