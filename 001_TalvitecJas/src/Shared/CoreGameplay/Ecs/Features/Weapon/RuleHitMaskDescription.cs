/*
 * Serializable pairing of a hit action type with a Unity layer mask.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    [Serializable]
    public class RuleHitMaskDescription {
        public HitActionType type;
        public LayerMask mask;
    }
}
