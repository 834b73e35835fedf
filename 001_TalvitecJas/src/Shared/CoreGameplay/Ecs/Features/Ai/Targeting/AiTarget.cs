/*
 * Serializable snapshot of one candidate AI target: its id, its ally, enemy and bot flags, its
 * visibility and sight flags, position and distance, and hit points both absolute and as a
 * percent.
 */
using Entitas.CodeGeneration.Attributes;
using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting {
    [Serializable]
    public struct AiTarget {
        public CcgEntityId targetId;
        public bool isAlly;
        public bool isEnemy;
        public bool isBot;

        public bool isVisible;
        public bool isInSight;

        public Vector3 position;
        public float distance;
        
        public float hp;
        public float hpPercent;
    }
}
