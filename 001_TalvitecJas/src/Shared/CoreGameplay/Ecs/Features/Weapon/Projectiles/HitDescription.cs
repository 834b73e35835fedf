/*
 * Serializable hit rules for a projectile: the rule list edited in the inspector, plus a combined
 * mask that ProjectileSettings.OnValidate rebuilds from every rule's mask.
 */
#pragma warning disable CS8618
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class HitDescription : IHitDescription {
        [SerializeField] private List<RuleHitMaskDescription> rules;

        public List<RuleHitMaskDescription> Rules => rules;

        /// <summary>
        /// Hidden because it is derived: edits to rules reach it only after OnValidate runs.
        /// </summary>
        [HideInInspector]
        public int commonMask;

        public int CommonMask => commonMask;
    }
}
