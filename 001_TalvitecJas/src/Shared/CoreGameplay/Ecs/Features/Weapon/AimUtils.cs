/*
 * Extension helpers that set or clear aim data on a character and on every child entity of that
 * character that has a Weapon component, so the character and its weapons carry the same aim
 * target, aim point or multi-target list. Each public method passes its write or removal as an
 * action to ForCharacterAndEachWeapon. That helper finds the children through the client context's
 * parent lookup, keyed by the character's entity identity, so the character must have one.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
public static class AimUtils {
  public static void SetAimTarget(this ClientEntity character, ClientContext clientContext, CcgEntityId target,
      byte aimPointIndex, AimZoneKind aimZoneKind = AimZoneKind.Predictive) {
    ForCharacterAndEachWeapon(character, clientContext, weapon => {
      weapon.ReplaceAimTarget(target, aimZoneKind, aimPointIndex);
    });
  }

  /// <summary>
  /// Runs the action on the character first, then on each child with a Weapon component; children
  /// without one are skipped.
  /// </summary>
  static void ForCharacterAndEachWeapon(ClientEntity character, ClientContext clientContext,
      Action<ClientEntity> action) {
    action(character);
    foreach (var child in clientContext.GetEntitiesWithParent(character.entityIdentity.value)) {
      if (child.hasWeapon) {
        action(child);
      }
    }
  }

  public static void SetAimPoint(this ClientEntity character, ClientContext clientContext, Vector3 aimPoint) {
    ForCharacterAndEachWeapon(character, clientContext, entity => {
      entity.ReplaceAimPoint(aimPoint);
    });
  }

  public static void SetAimTargetAndPoint(this ClientEntity character, ClientContext clientContext, CcgEntityId target,
      byte aimPointIndex, Vector3 aimPoint, AimZoneKind aimZoneKind = AimZoneKind.Predictive) {
    ForCharacterAndEachWeapon(character, clientContext, entity => {
      entity.ReplaceAimTarget(target, aimZoneKind, aimPointIndex);
      entity.ReplaceAimPoint(aimPoint);
    });
  }

  public static void ClearAimTarget(this ClientEntity character, ClientContext clientContext) {
    ForCharacterAndEachWeapon(character, clientContext, entity => {
      // Removal is guarded because the character or a weapon may never have been given a target;
      // the Replace calls in the setters add the component when it is missing.
      if (entity.hasAimTarget) {
        entity.RemoveAimTarget();
      }
    });
  }

  public static void ClearAimTargetAndPoint(this ClientEntity character, ClientContext clientContext) {
    ForCharacterAndEachWeapon(character, clientContext, entity => {
      if (entity.hasAimTarget) {
        entity.RemoveAimTarget();
      }

      if (entity.hasAimPoint) {
        entity.RemoveAimPoint();
      }
    });
  }

  public static void SetMultiTarget(this ClientEntity character, ClientContext clientContext,
      List<AimMultipleTargetEntry> targets) {
    ForCharacterAndEachWeapon(character, clientContext, entity => {
      entity.ReplaceAimMultipleTargets(targets);
    });
  }
}
}
