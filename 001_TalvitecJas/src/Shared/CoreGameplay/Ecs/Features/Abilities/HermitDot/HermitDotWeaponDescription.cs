/*
 * Inspector holder for a single damage accumulation threshold value.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotWeaponDescription : MonoBehaviour
    {
        public uint damageAccumulationThreshold;
    }
}
